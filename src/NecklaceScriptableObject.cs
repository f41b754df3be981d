/*
 * Necklace feature asset holding a main sprite, a shadow sprite, an icon sprite and a Color, all
 * assigned in the Inspector; NecklaceTypeScriptableObject groups these assets into types.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewNecklace", menuName = "Doll Feature/Necklace/Necklace")]
public class NecklaceScriptableObject : DollFeatureScriptableObject
{
    [SerializeField]
    private Sprite _necklaceSprite;
    [SerializeField]
    private Sprite _necklaceShadowSprite;
    [SerializeField]
    private Sprite _necklaceIconSprite;
    /// <summary>
    /// Color uses float channels that normally run from 0 to 1, unlike the byte channels of Color32
    /// in the outfit color and skin assets.
    /// </summary>
    [SerializeField]
    private Color _necklaceColor;

    #region GETTERS and SETTERS

    public Sprite NecklaceSprite
    {
        get { return _necklaceSprite; }
        set { _necklaceSprite = value; }
    }

    public Sprite NecklaceShadowSprite
    {
        get { return _necklaceShadowSprite; }
        set { _necklaceShadowSprite = value; }
    }

    public Sprite NecklaceIconSprite
    {
        get { return _necklaceIconSprite; }
        set { _necklaceIconSprite = value; }
    }

    public Color NecklaceColor
    {
        get { return _necklaceColor; }
        set { _necklaceColor = value; }
    }
    #endregion
}
