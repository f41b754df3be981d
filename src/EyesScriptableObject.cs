/*
 * Eye color option with four Color32 values for base, highlight, outline and reflection, and no
 * sprites. It derives from the plain feature base rather than ColorScriptableObject, so it lists
 * no compatible skins.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEyes", menuName = "Doll Feature/Eyes")]
public class EyesScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Color32 _baseColor;
    [SerializeField] private Color32 _highlightColor;
    [SerializeField] private Color32 _outlineColor;
    [SerializeField] private Color32 _reflectionColor;

    #region Getter and Setter

    public Color32 BaseColor { get => _baseColor; set => _baseColor = value; }
    public Color32 HighlightColor { get => _highlightColor; set => _highlightColor = value; }
    public Color32 OutlineColor { get => _outlineColor; set => _outlineColor = value; }
    public Color32 ReflectionColor { get => _reflectionColor; set => _reflectionColor = value; }

    #endregion
}
