/*
 * Eyelash option holding the drawn sprite and a separate icon sprite, both as direct asset
 * references with no name strings to build.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEyelashes", menuName = "Doll Feature/Eyelashes")]
public class EyelashesScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Sprite _eyelashesSprite;
    [SerializeField] private Sprite _eyelashesIcon;

    #region Getter and Setters

    public Sprite EyelashesSprite { get => _eyelashesSprite; set => _eyelashesSprite = value; }
    public Sprite EyelashesIcon { get => _eyelashesIcon; set => _eyelashesIcon = value; }

    #endregion
}
