/*
 * Earrings option holding a sprite, an icon sprite and one tint color as direct asset references,
 * rather than the name strings that beard, glasses and fun filter options build.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEarrings", menuName = "Doll Feature/Earrings/Earrings")]
public class EarringsScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Sprite _earringsSprite;
    [SerializeField] private Sprite _earringsIcon;
    [SerializeField] private Color _earringColor;

    #region Getter and Setters 

    public Sprite EarringsSprite { get => _earringsSprite; set => _earringsSprite = value; }
    public Sprite EarringsIcon { get => _earringsIcon; set => _earringsIcon = value; }
    public Color EarringColor { get => _earringColor; set => _earringColor = value; }

    #endregion
}
