/*
 * Hair color option with five Color32 layers: outlines, highlights, main, shadows and a darker
 * back blur. The doll also uses this type for its beard color, and it derives from the plain
 * feature base, so no compatible skins list comes with it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewHairstyleColor", menuName = "Doll Feature/Hairstyle/Hairstyle Color")]
public class HairstyleColorScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Color32 _outlines;
    [SerializeField] private Color32 _highlights;
    [SerializeField] private Color32 _main;
    [SerializeField] private Color32 _shadows;
    [SerializeField] private Color32 _BackBlurDarker;

    #region Getter and Setters 

    public Color32 Outlines { get => _outlines; set => _outlines = value; }
    public Color32 Highlights { get => _highlights; set => _highlights = value; }
    public Color32 Main { get => _main; set => _main = value; }
    public Color32 Shadows { get => _shadows; set => _shadows = value; }
    public Color32 BackBlurDarker { get => _BackBlurDarker; set => _BackBlurDarker = value; }


    #endregion
}
