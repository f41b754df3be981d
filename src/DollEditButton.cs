/*
 * A UI Button that also carries the DollFeatureScriptableObject it edits and a reference to its
 * DollButtonAnimator. ReturnToNormal re-enables clicks and sends the animator back to its default
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollEditButton : Button
{
    [SerializeField] private DollFeatureScriptableObject _dollEditFeature;
    [SerializeField] private DollButtonAnimator _buttonAnimator;
    private ScrollRect _scrollRect;
    private Coroutine _actionCoroutine = null;

    private bool _canDoAction = true;

    protected override void Start()
    {
        // Replaces any serialized animator reference with the component found on this GameObject,
        // which is null if none is attached.
        _buttonAnimator = this.gameObject.GetComponent<DollButtonAnimator>();
    }

    public void ReturnToNormal()
    {
        this.interactable = true;
        _buttonAnimator.ReturnToNormal();
    }

    public DollFeatureScriptableObject DollEditFeature { get => _dollEditFeature; set => _dollEditFeature = value; }
    public DollButtonAnimator ButtonAnimator { get => _buttonAnimator; set => _buttonAnimator = value; }
    public ScrollRect ScrollRect { get => _scrollRect; set => _scrollRect = value; }
}
