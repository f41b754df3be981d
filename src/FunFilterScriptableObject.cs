/*
 * Fun filter option whose sprite and icon are resource path strings, built from _name under the
 * Art/Filters/ folder when SetObjectsStrings is called.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewFunFilter", menuName = "Doll Feature/Fun Filter")]
public class FunFilterScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private string _funFilterSprite;
    [SerializeField] private string _funFilterIcon;

    private string _assetsPath = "Art/Filters/";

    #region Object Strings 

    /// <summary>
    /// Builds both paths from _name: with _name "sepia" the sprite path is "Art/Filters/sepia" and
    /// the icon path is "Art/Filters/icons/sepia_icon".
    /// </summary>
    public override void SetObjectsStrings()
    {
        string iconsFolder = @"icons/";

        _funFilterSprite = _assetsPath + _name;

        _funFilterIcon = _assetsPath + iconsFolder + _name + "_icon";
    }

    #endregion

    #region Getter and Setters 

    public string FunFilterSprite { get => _funFilterSprite; set => _funFilterSprite = value; }
    public string FunFilterIcon { get => _funFilterIcon; set => _funFilterIcon = value; }

    #endregion
}
