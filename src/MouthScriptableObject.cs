/*
 * Mouth feature asset whose sprites are direct Sprite references assigned in the Inspector. Unlike
 * the hairstyle, outfit and skin assets, it has no path-building step. The class only stores its
 * values and returns them through its properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMouth", menuName = "Doll Feature/Mouths/Mouth")]
public class MouthScriptableObject : DollFeatureScriptableObject
{
    [SerializeField]
    private Sprite _mouthSprite;
    [SerializeField]
    private Sprite _mouthIcon;
    /// <summary>
    /// Lists the skins this mouth is tied to; the array is stored as given, so any compatibility
    /// check is left to code that reads CompatibleSkins.
    /// </summary>
    [SerializeField]
    private SkinScriptableObject[] _compatibleSkins;
    /// <summary>
    /// These six detail layer sprites each have their own property; none of them has to be
    /// assigned, and an unassigned one reads as null.
    /// </summary>
    [SerializeField]
    private Sprite _detailMouthDarker;
    [SerializeField]
    private Sprite _detailMouthOutlines;
    [SerializeField]
    private Sprite _detailMouthHighlights;
    [SerializeField]
    private Sprite _detailMouthShadows;
    [SerializeField]
    private Sprite _detailMouthMain;
    [SerializeField]
    private Sprite _detailMouthBlack;
    

    #region GETTERS and SETTERS

    public Sprite MouthSprite
    {
        get { return _mouthSprite; }
        set { _mouthSprite = value; }
    }

    public SkinScriptableObject[] CompatibleSkins
    {
        get { return _compatibleSkins; }
        set { _compatibleSkins = value; }
    }

    public Sprite MouthIcon
    {
        get { return _mouthIcon; }
        set { _mouthIcon = value; }
    }
    
    public Sprite DetailMouthDarker
    {
        get { return _detailMouthDarker; }
        set { _detailMouthDarker = value; }
    }
    
    public Sprite DetailMouthOutlines
    {
        get { return _detailMouthOutlines; }
        set { _detailMouthOutlines = value; }
    }
    
    public Sprite DetailMouthHighlights
    {
        get { return _detailMouthHighlights; }
        set { _detailMouthHighlights = value; }
    }
    
    public Sprite DetailMouthShadows
    {
        get { return _detailMouthShadows; }
        set { _detailMouthShadows = value; }
    }
    
    public Sprite DetailMouthMain
    {
        get { return _detailMouthMain; }
        set { _detailMouthMain = value; }
    }
    
    public Sprite DetailMouthBlack
    {
        get { return _detailMouthBlack; }
        set { _detailMouthBlack = value; }
    }
    #endregion
}
