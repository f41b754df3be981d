/*
 * Skin feature asset holding a Color32 skin color and a mouth color asset, both set in the
 * Inspector. It also holds two sprite path strings that SetObjectsStrings builds under Art/Skin/
 * from the inherited _name. Unlike the hairstyle and outfit assets it has no gender branch, and in
 * this code male skins differ from female skins only by the male_ prefix in _name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewSkin", menuName = "Doll Feature/Skin")]
public class SkinScriptableObject : DollFeatureScriptableObject
{
    // Path to folder holding assets
    private string _assetsPath = "Art/Skin/";

    [SerializeField]
    private string _dollSprite;
    [SerializeField]
    private string _dollEyesWhiteSprite;
    [SerializeField]
    private Color32 _skinColor;
    [SerializeField]
    private DollMouthColorScriptableObject _mouthColor;

    public override void SetObjectsStrings()
    {

        // The body sprite path is the folder plus the name, so "skin_003" gives
        // "Art/Skin/skin_003" and the eyes-white path "Art/Skin/White/skin_003_white". The name
        // checks below are exact and case-sensitive, so "Skin_006" falls through to the default
        // branch.
        _dollSprite = _assetsPath + _name;
        // Skins 006 to 009 share one eyes-white sprite
        if (_name == "skin_006" || _name == "skin_007" || _name == "skin_008" || _name == "skin_009")
        {
            _dollEyesWhiteSprite = _assetsPath + "White/skin_006_007_008_009_white";
        }
        else if (_name == "male_skin_006" || _name == "male_skin_007" || _name == "male_skin_008" || _name == "male_skin_009")
        {
            _dollEyesWhiteSprite = _assetsPath + "White/male_skin_006_007_008_009_white";
        }
        else
        {
            _dollEyesWhiteSprite = _assetsPath + "White/" + _name + "_white";
        }
    }
        
    #region GETTERS and SETTERS

    public string DollSprite
    {
        get => _dollSprite;
        set => _dollSprite = value;
    }

    public string DollEyesWhiteSprite
    {
        get => _dollEyesWhiteSprite;
        set => _dollEyesWhiteSprite = value;
    }

    public Color32 SkinColor
    {
        get => _skinColor;
        set => _skinColor = value;
    }

    public DollMouthColorScriptableObject MouthColor
    {
        get => _mouthColor;
        set => _mouthColor = value;
    }
    #endregion
}
