// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// components keep their state and raise their events; layout and drawing are not done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>Calls wired in the scene (target, public method, fixed arguments or none): they stay on RemoveAllListeners.</summary>
        [SerializeField] internal List<(Object target, string method, object[] args)> Persistent = new List<(Object, string, object[])>();

        public void RemoveAllListeners() => ClearRuntime();
        internal abstract void ClearRuntime();
        internal abstract IEnumerable<Delegate> Runtime { get; }

        /// <summary>What the event calls: the scene-wired calls, then the listeners code added (target, method name).</summary>
        internal IEnumerable<(object target, string method)> Calls() =>
            Persistent.Select(p => ((object)p.target, p.method)).Concat(Runtime.Select(d => (d.Target, d.Method.Name)));

        /// <summary>Wires a call as a scene file would (the player's part).</summary>
        public void AddPersistentListener(Object target, string method, params object[] args) => Persistent.Add((target, method, args));

        protected void InvokePersistent(object dynamicArg)
        {
            foreach (var (target, method, args) in Persistent.ToList())
            {
                object[] values = args.Length > 0 || dynamicArg == null ? args : new[] { dynamicArg };
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == method && x.GetParameters().Length == values.Length);
                EngineHost.Guard(() => m.Invoke(target, values));
            }
        }

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.Persistent = Persistent.Select(p => ((Object)(map.TryGetValue(p.target, out object t) ? t : p.target), p.method, p.args)).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        internal override void ClearRuntime() => _calls.Clear();
        internal override IEnumerable<Delegate> Runtime => _calls;

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in _calls.ToList()) EngineHost.Guard(() => call());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        internal override void ClearRuntime() => _calls.Clear();
        internal override IEnumerable<Delegate> Runtime => _calls;

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in _calls.ToList()) EngineHost.Guard(() => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
        /// <summary>
        /// Stored as given here; Unity's Image clamps fillAmount to the range 0 to 1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
        /// <summary>
        /// Does nothing here; Unity's Image resizes its RectTransform to the sprite's pixel size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Mask : UIBehaviour { }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Does nothing here; Unity's Selectable makes this the EventSystem's selected object.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button also ignores every pointer button except the left one, and it heeds
            // interactable on parent CanvasGroups. This stub checks only IsActive and
            // interactable.
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; } }
        /// <summary>The Text that shows what was typed.</summary>
        public Text textComponent { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        internal bool Focused { get; private set; }

        public void ActivateInputField() => Focused = true;
        public override void Select() => Focused = true;

        /// <summary>What a person's typing does: the text changes, then the edit ends.</summary>
        public void TypeAndEndEdit(string value)
        {
            text = value;
            Focused = false;
            onEndEdit.Invoke(text);
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        /// <summary>
        /// These are plain properties here. In Unity, changing minValue or maxValue re-clamps the
        /// current value, which can fire onValueChanged.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Clamp(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(float input) => m_Value = Clamp(input);
        float Clamp(float v) { v = Mathf.Clamp(v, minValue, maxValue); return wholeNumbers ? (float)Math.Round(v) : v; }

        /// <summary>The handle follows the pointer along the slider's width.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !interactable) return;
            float w = ((RectTransform)transform).sizeDelta.x * transform.lossyScale.x;
            float t = Mathf.Clamp((eventData.position.x - (transform.position.x - w / 2)) / w, 0, 1);
            value = minValue + (maxValue - minValue) * t;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Only stored here; Unity's ScrollRect derives this value from the content's position and
        /// moves the content when it is set.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
