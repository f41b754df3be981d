/*
 * Freckles option holding the freckle sprite and an icon sprite; the doll keeps its own freckle
 * transparency and mask settings apart from this asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewFreckles", menuName = "Doll Feature/Freckles")]
public class FrecklesScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private Sprite _frecklesSprite;
    [SerializeField] private Sprite _frecklesIcon;

    #region Getter and Setters 

    public Sprite FrecklesSprite { get => _frecklesSprite; set => _frecklesSprite = value; }
    public Sprite FrecklesIcon { get => _frecklesIcon; set => _frecklesIcon = value; }

    #endregion
}
