/*
 * Scale step of the editor. It sends uniform scale and per-axis stretch values from its two
 * ScaleDragger handles to the manager. On Initialize it places both handles to match the current
 * mole's scale.
 */
using UnityEngine;

public class MolesScalePanel : MolesPanel
{
    [SerializeField] private ScaleDragger _draggerScale;
    [SerializeField] private ScaleDragger _draggerStretch;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetScale(float pScale)
    {
        MolesManager.SetMoleScale(pScale);
    }

    public Vector3 GetCurrentMoleScale()
    {
        return MolesManager.CurrentMoleObject.GetComponent<RectTransform>().localScale;
    }

    #region Initialization

    public override void Initialize()
    {
        base.Initialize();
        // Bounds are read here rather than left to the draggers' Start, because the Show calls
        // below position the handles from those bounds.
        _draggerScale.SetComponents();
        _draggerStretch.SetComponents();

        // Set dragger to current mole scale
        ShowCurrentScale();
        ShowCurrentStretch();
    }

    void ShowCurrentScale()
    {
        float sx = MolesManager.CurrentMoleObject.GetComponent<RectTransform>().localScale.x;
        float sy = MolesManager.CurrentMoleObject.GetComponent<RectTransform>().localScale.y;
        // The smaller axis counts as the base scale, which is the same base that ScaleDragger's
        // stretch uses.
        float scale = Mathf.Min(sx, sy);
        _draggerScale.ShowCurrentScale(scale);
    }

    void ShowCurrentStretch()
    {
        _draggerStretch.ShowCurrentStretch();
    }

    #endregion


    public void SetStretchX(float pStretchX, float pMinScale)
    {
        MolesManager.SetMoleScaleX(pStretchX, pMinScale);
    }

    public void SetStretchY(float pStretchY, float pMinScale)
    {
        MolesManager.SetMoleScaleY(pStretchY, pMinScale);
    }

    public void SaveMoleScale()
    {
        MolesManager.SaveMoleScale();
    }
}
