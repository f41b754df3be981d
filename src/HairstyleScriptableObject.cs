/*
 * Describes one hairstyle as a DollFeatureScriptableObject asset that refers to its layer sprites
 * by strings rather than by Sprite references. SetObjectsStrings rebuilds those strings from the
 * inherited _name and picks their form from the selected doll's gender. A Female doll gets full
 * paths under Art/Hairstyles/<name>/, and any other gender gets bare names plus the hat strings.
 * The strings stay stale until SetObjectsStrings runs after the doll's gender is known, and they
 * must be rebuilt if that gender changes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewHairstyle", menuName = "Doll Feature/Hairstyle/Hairstyle")]
public class HairstyleScriptableObject : DollFeatureScriptableObject
{
    // Path to folder holding assets
    private string _assetsPath = "Art/Hairstyles/";

    /// <summary>
    /// These fields are serialized, so they show in the Inspector, but both branches of
    /// SetObjectsStrings overwrite all ten hairstyle strings, so values typed here last only until
    /// the first call.
    /// </summary>
    [SerializeField]
    private string _hairstyleIcon;
    [SerializeField]
    private string _hairstyleBack;
    [SerializeField]
    private string _hairstyleSkin;
    [SerializeField]
    private string _hairstyleBlur;
    [SerializeField]
    private string _hairstyleMain;
    [SerializeField]
    private string _hairstyleShadows;
    [SerializeField]
    private string _hairstyleDarker;
    [SerializeField]
    private string _hairstyleHighlights;
    [SerializeField]
    private string _hairstyleOutlines;
    [SerializeField]
    private string _hairstyleStill;
    /// <summary>
    /// Only the non-Female branch reads this; when it is not empty it replaces the icon base name,
    /// so "hair_b" gives HairstyleIcon "hair_b_icon".
    /// </summary>
    [SerializeField]
    private string _iconOverride;
    /// <summary>
    /// Only the non-Female branch assigns the seven hat strings; for a Female doll they keep
    /// whatever the Inspector or an earlier call left in them.
    /// </summary>
    [SerializeField]
    private string _hatMultiply;
    [SerializeField]
    private string _hatMain;
    [SerializeField]
    private string _hatShadows;
    [SerializeField]
    private string _hatDarker;
    [SerializeField]
    private string _hatHighlights;
    [SerializeField]
    private string _hatOutlines;
    [SerializeField]
    private string _hatSoftlight;
    /// <summary>
    /// When not empty, this hat base name is used in place of _name for all seven hat strings; it
    /// has no property, so it can only be set in the Inspector.
    /// </summary>
    [SerializeField]
    private string _hatOverride;

    /// <summary>
    /// These are per-asset Inspector flags; this class never changes them and only exposes them
    /// through the matching properties.
    /// </summary>
    [SerializeField]
    private bool _hideEars;
    [SerializeField]
    private bool _placeGlassesBehindStill;

    [SerializeField]
    private bool _earringsUnderHairMain;
    [SerializeField]
    private bool _leftEarringOn;
    [SerializeField]
    private bool _rightEarringOn;

    /// <summary>
    /// Reads the inherited _name, so _name must be set first. The method dereferences
    /// DollCreatorManager.Instance.CurrentDoll to log the gender and
    /// DollifyManager.Instance.SelectedDoll to choose the branch, so both must be non-null or the
    /// call throws.
    /// </summary>
    public override void SetObjectsStrings()
    {
        Debug.Log($"Building HAIRSTYLES strings");
        Debug.Log($"Gender: {DollCreatorManager.Instance.CurrentDoll.DollGender}");

        if (DollifyManager.Instance.SelectedDoll.DollGender == Doll.Gender.Female)
        {   
            Debug.Log($"Doll is female. Building with full paths.");
            // This path is rebuilt on each call so it follows the current _name; for example,
            // "hair_01" gives "Art/Hairstyles/hair_01/" and HairstyleMain
            // "Art/Hairstyles/hair_01/hair_01_main".
            _assetsPath = $"Art/Hairstyles/{_name}/";
            _hairstyleIcon = _assetsPath + _name + "_icon";
            _hairstyleBack = _assetsPath + _name + "_back";
            _hairstyleSkin = _assetsPath + _name + "_skin";
            _hairstyleBlur = _assetsPath + _name + "_blur";
            _hairstyleMain = _assetsPath + _name + "_main";
            _hairstyleShadows = _assetsPath + _name + "_shadows";
            _hairstyleDarker = _assetsPath + _name + "_darker";
            _hairstyleHighlights = _assetsPath + _name + "_highlights";
            _hairstyleOutlines = _assetsPath + _name + "_outlines";
            _hairstyleStill = _assetsPath + _name + "_still";
            
            Debug.Log($"Hairstyle Main: {_hairstyleMain}");
        }
        else
        {
            Debug.Log($"Doll is male. Building just name.");
            // Every gender other than Female lands here and gets bare names with no folder, such
            // as "hair_01_main"; _assetsPath keeps whatever value it already had.
            _hairstyleIcon = _name + "_icon";
            _hairstyleBack = _name + "_back";
            _hairstyleSkin = _name + "_skin";
            _hairstyleBlur = _name + "_blur";
            _hairstyleMain = _name + "_main";
            _hairstyleShadows = _name + "_shadows";
            _hairstyleDarker = _name + "_darker";
            _hairstyleHighlights = _name + "_highlights";
            _hairstyleOutlines = _name + "_outlines";
            _hairstyleStill = _name + "_still";

            Debug.Log($"Hairstyle Main: {_hairstyleMain}");

            // This runs after the default icon is set, so an override wins; an empty override
            // keeps "<_name>_icon".
            if (_iconOverride != "")
            {
                _hairstyleIcon = _iconOverride + "_icon";
            }

            // For example, _hatOverride "hat_02" gives HatMain "hat_02_hat_main"; when it is
            // empty, _name "hair_01" gives "hair_01_hat_main".
            if (_hatOverride != "")
            {
                HatMultiply = _hatOverride + "_hat_multiply";
                HatMain = _hatOverride + "_hat_main";
                HatShadows = _hatOverride + "_hat_shadows";
                HatDarker = _hatOverride + "_hat_darker";
                HatHighlights = _hatOverride + "_hat_highlights";
                HatOutlines = _hatOverride + "_hat_outlines";
                HatSoftlight = _hatOverride + "_hat_softlight";
            }
            else
            {
                HatMultiply = _name + "_hat_multiply";
                HatMain = _name + "_hat_main";
                HatShadows = _name + "_hat_shadows";
                HatDarker = _name + "_hat_darker";
                HatHighlights = _name + "_hat_highlights";
                HatOutlines = _name + "_hat_outlines";
                HatSoftlight = _name + "_hat_softlight";
            }
        }
    }

#region GETTERS and SETTERS

    public string HairstyleIcon
    {
        get => _hairstyleIcon;
        set => _hairstyleIcon = value;
    }

    public string HairstyleBack
    {
        get => _hairstyleBack;
        set => _hairstyleBack = value;
    }

    public string HairstyleSkin
    {
        get => _hairstyleSkin;
        set => _hairstyleSkin = value;
    }

    public string HairstyleBlur
    {
        get => _hairstyleBlur;
        set => _hairstyleBlur = value;
    }

    public string HairstyleMain
    {
        get => _hairstyleMain;
        set => _hairstyleMain = value;
    }

    public string HairstyleShadows
    {
        get => _hairstyleShadows;
        set => _hairstyleShadows = value;
    }

    public string HairstyleDarker
    {
        get => _hairstyleDarker;
        set => _hairstyleDarker = value;
    }

    public string HairstyleHighlights
    {
        get => _hairstyleHighlights;
        set => _hairstyleHighlights = value;
    }

    public string HairstyleOutlines
    {
        get => _hairstyleOutlines;
        set => _hairstyleOutlines = value;
    }

    public string HairstyleStill
    {
        get => _hairstyleStill;
        set => _hairstyleStill = value;
    }

    public bool HideEars
    {
        get => _hideEars;
        set => _hideEars = value;
    }

    public bool PlaceGlassesBehindStill
    {
        get => _placeGlassesBehindStill;
        set => _placeGlassesBehindStill = value;
    }

    public bool EarringsUnderHairMain
    {
        get => _earringsUnderHairMain;
        set => _earringsUnderHairMain = value;
    }

    public bool LeftEarringOn
    {
        get => _leftEarringOn;
        set => _leftEarringOn = value;
    }

    public bool RightEarringOn
    {
        get => _rightEarringOn;
        set => _rightEarringOn = value;
    }

    /// <summary>
    /// SetObjectsStrings writes the hat strings through these setters, so any logic added to them
    /// also runs during path building.
    /// </summary>
    public string HatMultiply
    {
        get => _hatMultiply;
        set => _hatMultiply = value;
    }

    public string HatMain
    {
        get => _hatMain;
        set => _hatMain = value;
    }

    public string HatShadows
    {
        get => _hatShadows;
        set => _hatShadows = value;
    }

    public string HatDarker
    {
        get => _hatDarker;
        set => _hatDarker = value;
    }

    public string HatHighlights
    {
        get => _hatHighlights;
        set => _hatHighlights = value;
    }

    public string HatOutlines
    {
        get => _hatOutlines;
        set => _hatOutlines = value;
    }

    public string HatSoftlight
    {
        get => _hatSoftlight;
        set => _hatSoftlight = value;
    }
#endregion
}
