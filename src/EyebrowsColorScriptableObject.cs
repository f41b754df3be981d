/*
 * Eyebrow color option giving one Color32 for each colored eyebrow layer: hairs, hairs highlight,
 * hairs shadow, shape, shape highlight and shape shadow. These six match the non-icon sprites of
 * the eyebrow style asset. Because it derives from ColorScriptableObject, it also carries a
 * compatible skins list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEyebrows", menuName = "Doll Feature/Eyebrows/Eyebrows Color")]
public class EyebrowsColorScriptableObject : ColorScriptableObject
{
    /// <summary>
    /// Color32 stores each channel as a byte from 0 to 255.
    /// </summary>
    [SerializeField] private Color32 _eyebrowsHairColor;
    [SerializeField] private Color32 _eyebrowsHairsHighlightColor;
    [SerializeField] private Color32 _eyebrowsHairsShadowColor;
    [SerializeField] private Color32 _eyebrowsShapeColor;
    [SerializeField] private Color32 _eyebrowsShapeHighlightColor;
    [SerializeField] private Color32 _eyebrowsShapeShadowColor;

    #region Getter and Setter 

    public Color32 EyebrowsHairColor { get => _eyebrowsHairColor; set => _eyebrowsHairColor = value; }
    public Color32 EyebrowsHairsHighlightColor { get => _eyebrowsHairsHighlightColor; set => _eyebrowsHairsHighlightColor = value; }
    public Color32 EyebrowsHairsShadowColor { get => _eyebrowsHairsShadowColor; set => _eyebrowsHairsShadowColor = value; }
    public Color32 EyebrowsShapeColor { get => _eyebrowsShapeColor; set => _eyebrowsShapeColor = value; }
    public Color32 EyebrowsShapeHighlightColor { get => _eyebrowsShapeHighlightColor; set => _eyebrowsShapeHighlightColor = value; }
    public Color32 EyebrowsShapeShadowColor { get => _eyebrowsShapeShadowColor; set => _eyebrowsShapeShadowColor = value; }




    #endregion
}
