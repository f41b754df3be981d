// The player's part that Unity's player would do: registers the scenes and prefabs, starts the
// first scene, and turns a user's typed commands into taps, typing, drags and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
    readonly TextWriter _out;

    public Player(TextWriter output)
    {
        _out = output;
        EngineHost.Log = output;
    }

    /// <summary>A fresh start of the app: the first scene (Intro), which loads the list screen.</summary>
    public void Start()
    {
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.LoadScene("Intro");
        EngineHost.Settle();
    }

    public void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "show": Show(rest); return;
                case "tap": Tap(Find(rest)); break;
                case "call": Call(rest); break;
                case "type": Type(rest); break;
                case "drag": Drag(rest); break;
                case "pinch": Pinch(rest); break;
                case "key": EngineHost.PressKey(KeyCode.Escape); break;
                case "frames": for (int i = int.Parse(rest); i > 0; i--) EngineHost.Frame(); return;
                case "wait": for (int i = (int)(float.Parse(rest, CultureInfo.InvariantCulture) * 60); i > 0; i--) EngineHost.Frame(); return;
                case "gallery": if (!EngineHost.PickFromGallery(rest == "cancel" ? null : Path.GetFullPath(rest))) _out.WriteLine("! the gallery is not open"); break;
                case "camera": if (!EngineHost.TakePicture(rest == "cancel" ? null : Path.GetFullPath(rest))) _out.WriteLine("! the camera is not open"); break;
                default: _out.WriteLine("! unknown command: " + words[0]); return;
            }
            EngineHost.Settle();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
        {
            _out.WriteLine("! " + e.Message);
        }
    }

    /// <summary>Active objects in scene order; "Name#2" is the second of that name.</summary>
    static IEnumerable<GameObject> Active(GameObject go)
    {
        if (!go.activeSelf) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject g in Active(go.transform.GetChild(i).gameObject)) yield return g;
    }

    public static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        int nth = hash > 0 && int.TryParse(name.Substring(hash + 1), out int n) ? n : 1;
        if (hash > 0 && nth >= 1 && name.Substring(hash + 1) == nth.ToString()) name = name.Substring(0, hash);
        List<GameObject> all = EngineHost.Roots.SelectMany(Active).ToList();
        List<GameObject> found = all.Where(g => g.name == name || g.name == name + "(Clone)").ToList();
        if (found.Count == 0) found = all.Where(g => Shows(g) == name).ToList();
        if (found.Count < nth) throw new ArgumentException("no object named " + name);
        return found[nth - 1];
    }

    /// <summary>What a person sees on an object: its text, picture or button state.</summary>
    static string Shows(GameObject go)
    {
        var parts = new List<string>();
        if (go.GetComponent<InputField>() is InputField field) parts.Add("[" + field.text + "]");
        else if (go.GetComponent<Text>() is Text text) parts.Add(text.text);
        if (go.GetComponent<Image>() is Image image && image.enabled && image.sprite != null)
            parts.Add(image.sprite.name != "" ? image.sprite.name : "picture " + image.sprite.texture.width + "x" + image.sprite.texture.height);
        return string.Join(" ", parts);
    }

    void Show(string name)
    {
        var roots = name == "" ? EngineHost.Roots.Where(g => g.activeSelf) : new[] { Find(name) };
        foreach (GameObject root in roots) Print(root, 0);
    }

    void Print(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        string seen = Shows(go);
        Button button = go.GetComponent<Button>();
        string state = button == null ? "" : button.interactable && button.enabled ? " (button)" : " (button, off)";
        _out.WriteLine(new string(' ', depth * 2) + go.name + state + (seen == "" ? "" : ": " + seen));
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>A tap hits the first click handler on the object or under it.</summary>
    static void Tap(GameObject go)
    {
        IPointerClickHandler handler = Active(go).Select(g => g.GetComponent<IPointerClickHandler>()).FirstOrDefault(h => h != null)
            ?? throw new ArgumentException(go.name + " has nothing to tap");
        EngineHost.MousePosition = go.transform.position;
        EngineHost.Guard(() => handler.OnPointerClick(new PointerEventData { position = go.transform.position }));
    }

    /// <summary>What a scene button does: calls a public method that the onClick of a Button in the open scenes calls.</summary>
    static void Call(string rest)
    {
        string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        int dot = words[0].LastIndexOf('.');
        string typeName = words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
        string[] args = words.Length > 1 ? words[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        object target = EngineHost.Roots.SelectMany(All).SelectMany(g => g.GetComponents<Button>()).SelectMany(b => EngineHost.Calls(b.onClick))
            .FirstOrDefault(c => c.target is Component && c.target.GetType().Name == typeName && c.method == method).target
            ?? throw new ArgumentException("no button calls " + words[0]);
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length) ?? throw new ArgumentException("no " + typeName + "." + method + " taking " + args.Length);
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        EngineHost.Guard(() => m.Invoke(target, values));
    }

    static IEnumerable<GameObject> All(GameObject go) =>
        new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => All(go.transform.GetChild(i).gameObject)));

    static object Convert(string arg, System.Type type)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            return Resources.Load<UnityEngine.Object>(arg) ?? throw new ArgumentException("no asset " + arg);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void Type(string rest)
    {
        string[] words = rest.Split(' ', 2);
        InputField field = Find(words[0]).GetComponent<InputField>() ?? throw new ArgumentException(words[0] + " is not a text field");
        field.TypeAndEndEdit(words.Length > 1 ? words[1] : "");
    }

    static Vector2 Point(string text)
    {
        string[] xy = text.Split(',');
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    /// <summary>A pointer drag in five steps through the object's drag handlers, a frame after each.</summary>
    static void Drag(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject go = Find(words[0]);
        Vector2 from = Point(words[1]), to = Point(words[2]), last = from;
        var data = new PointerEventData { position = from };
        EngineHost.MousePosition = from;
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) EngineHost.Guard(() => h.OnBeginDrag(data));
        for (int step = 1; step <= 5; step++)
        {
            Vector2 at = from + (to - from) * (step / 5f);
            data = new PointerEventData { position = at, delta = at - last };
            last = at;
            EngineHost.MousePosition = at;
            foreach (IDragHandler h in go.GetComponents<IDragHandler>()) EngineHost.Guard(() => h.OnDrag(data));
            EngineHost.Frame();
        }
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) EngineHost.Guard(() => h.OnEndDrag(data));
    }

    /// <summary>Two fingers on the object move apart (factor above 1) or together, over five frames.</summary>
    static void Pinch(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector2 centre = Find(words[0]).transform.position;
        float factor = float.Parse(words[1], CultureInfo.InvariantCulture), gap = 100f;
        for (int step = 0; step <= 6; step++)
        {
            float now = step == 0 ? gap : gap * (1 + (factor - 1) * Math.Min(step, 5) / 5f);
            float before = step <= 1 ? gap : gap * (1 + (factor - 1) * (step - 1) / 5f);
            TouchPhase phase = step == 0 ? TouchPhase.Began : step == 6 ? TouchPhase.Ended : TouchPhase.Moved;
            EngineHost.Touches = new[]
            {
                new Touch { fingerId = 0, position = centre - new Vector2(now, 0), deltaPosition = new Vector2(before - now, 0), phase = phase },
                new Touch { fingerId = 1, position = centre + new Vector2(now, 0), deltaPosition = new Vector2(now - before, 0), phase = phase },
            };
            EngineHost.Frame();
        }
        EngineHost.Touches = null;
    }
}
