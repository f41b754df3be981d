/*
 * Eyebrow shape option holding seven sprites: a menu icon and six layers in two groups, hairs and
 * shape. Each group has a base, highlight and shadow sprite, and the eyebrow color asset's six
 * colors line up with these.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEyebrows", menuName = "Doll Feature/Eyebrows/Eyebrows Style")]
public class EyebrowsStyleScriptableObject : DollFeatureScriptableObject
{
    /// <summary>
    /// The icon is the one sprite with no matching color in the eyebrow color asset.
    /// </summary>
    [SerializeField] private Sprite _eyebrowsIcon;
    [SerializeField] private Sprite _eyebrowsHairs;
    [SerializeField] private Sprite _eyebrowsHairsHighlight;
    [SerializeField] private Sprite _eyebrowsHairsShadow;
    [SerializeField] private Sprite _eyebrowsShape;
    [SerializeField] private Sprite _eyebrowsShapeHighlight;
    [SerializeField] private Sprite _eyebrowsShapeShadow;

    #region Getter and Setter 

    public Sprite EyebrowsIcon { get => _eyebrowsIcon; set => _eyebrowsIcon = value; }
    public Sprite EyebrowsHairs { get => _eyebrowsHairs; set => _eyebrowsHairs = value; }
    public Sprite EyebrowsHairsHighlight { get => _eyebrowsHairsHighlight; set => _eyebrowsHairsHighlight = value; }
    public Sprite EyebrowsHairsShadow { get => _eyebrowsHairsShadow; set => _eyebrowsHairsShadow = value; }
    public Sprite EyebrowsShape { get => _eyebrowsShape; set => _eyebrowsShape = value; }
    public Sprite EyebrowsShapeHighlight { get => _eyebrowsShapeHighlight; set => _eyebrowsShapeHighlight = value; }
    public Sprite EyebrowsShapeShadow { get => _eyebrowsShapeShadow; set => _eyebrowsShapeShadow = value; }

    #endregion
}
