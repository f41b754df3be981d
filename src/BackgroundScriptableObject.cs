/*
 * Builds the resource paths for a background's full image and its icon from the feature's _name.
 * The two paths are stored in serialized string fields with public accessors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBackground", menuName = "Doll Feature/Background")]
public class BackgroundScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] string _backgroundSprite;
    [SerializeField] string _backgroundIcon;

    private string _assetsPath = "Art/Backgrounds/";


    /// <summary>
    /// Example: _name "beach" gives "Art/Backgrounds/beach_bg" and
    /// "Art/Backgrounds/icons/beach_bg_icon".
    /// </summary>
    public override void SetObjectsStrings()
    {
        string iconPath = "icons/";
        _backgroundSprite = _assetsPath + _name + "_bg";
        _backgroundIcon = _assetsPath + iconPath + _name + "_bg_icon";
    }

    public string BackgroundSprite { get => _backgroundSprite; set => _backgroundSprite = value; }
    public string BackgroundIcon { get => _backgroundIcon; set => _backgroundIcon = value; }
}
