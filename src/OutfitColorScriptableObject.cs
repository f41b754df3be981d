/*
 * Outfit color asset that gives one Color32 for each of outlines, highlights, main, shadows and
 * BackBlurDarker. The values are set in the Inspector and only read back through the properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewOutfit", menuName = "Doll Feature/Outfit/Outfit Color")]
public class OutfitColorScriptableObject : DollFeatureScriptableObject
{   
    /// <summary>
    /// Color32 channels are bytes from 0 to 255, and assigning a float Color converts it implicitly
    /// to that range.
    /// </summary>
    [SerializeField]
    private Color32 _outlines;
    [SerializeField]
    private Color32 _highlights;
    [SerializeField]
    private Color32 _main;
    [SerializeField]
    private Color32 _shadows;
    [SerializeField]
    private Color32 _BackBlurDarker;
    
    #region GETTERS and SETTERS

    public Color32 Outlines
    {
        get { return _outlines; }
        set { _outlines = value; }
    }

    public Color32 Highlights
    {
        get { return _highlights; }
        set { _highlights = value; }
    }

    public Color32 Main
    {
        get { return _main; }
        set { _main = value; }
    }

    public Color32 Shadows
    {
        get { return _shadows; }
        set { _shadows = value; }
    }
    

    public Color32 BackBlurDarker
    {
        get { return _BackBlurDarker; }
        set { _BackBlurDarker = value; }
    }
    #endregion
}
