/*
 * Describes a full-body outfit asset that refers to its layer sprites by path strings rather than
 * by Sprite references. SetObjectsStrings rebuilds every string from the inherited _name and the
 * Inspector settings, and picks their form from the selected doll's gender. A Female doll gets
 * paths under Art/<_assetsFolder>/<_name>/ with _primary and _secondary subfolders, and any other
 * gender gets bare names. Within each branch the defaults are written first and the multiply and
 * custom options then overwrite them, so the order of these steps decides which value wins.
 */
using UnityEngine;

// This object holds all the information about an outfit, including all clothing elements (covering the whole body) like
// pants, shorts, dresses, bathing suits, and sports clothes
[CreateAssetMenu(fileName = "NewOutfit", menuName = "Doll Feature/Outfit/Outfit")]
public class OutfitScriptableObject : DollFeatureScriptableObject
{
    // Path to folder holding assets
    private string _assetsPath = "Art/Outfits/";

    /// <summary>
    /// Both branches of SetObjectsStrings overwrite every one of these strings, so values typed in
    /// the Inspector last only until the first call.
    /// </summary>
    [SerializeField]
    private string _outfitIcon;
    [SerializeField]
    private string _outfitSkin;
    [SerializeField]
    private string _outfitMain;
    [SerializeField]
    private string _outfitShadows;
    [SerializeField]
    private string _outfitDarker;
    [SerializeField]
    private string _outfitHighlights;
    [SerializeField]
    private string _outfitOutlines;
    [SerializeField]
    private string _outfitTextures;
    [SerializeField]
    private string _outfitMultiplyTexture;
    [SerializeField]
    private string _outfitStill;
    [SerializeField]
    private string _outfitSoftlight;

    // Used when outfit has secondary color
    [SerializeField]
    private string _secondaryOutfitSkin;
    [SerializeField]
    private string _secondaryOutfitMain;
    [SerializeField]
    private string _secondaryOutfitShadows;
    [SerializeField]
    private string _secondaryOutfitDarker;
    [SerializeField]
    private string _secondaryOutfitHighlights;
    [SerializeField]
    private string _secondaryOutfitOutlines;
    [SerializeField]
    private string _secondaryOutfitTextures;
    [SerializeField]
    private string _secondaryOutfitMultiplyTexture;
    [SerializeField]
    private string _secondaryOutfitStill;
    
    /// <summary>
    /// Range only limits the Inspector slider; the OutfitOrder setter accepts any int.
    /// </summary>
    [Range(1,4)]
    [SerializeField]
    private int _outfitOrder = 1;
    // Assets folder under Art/
    [SerializeField]
    private string _assetsFolder = "Outfits";

    /// <summary>
    /// When not empty, these base names replace the defaults, and for a Female doll they resolve
    /// under the fixed Art/Outfits/ folder rather than _assetsFolder. They must stay non-null,
    /// because SetObjectsStrings calls Equals on them.
    /// </summary>
    [SerializeField]
    private string _customIcon = "";
    [SerializeField]
    private string _customSkin = "";
    [SerializeField]
    private string _customStill = "";
    [SerializeField]
    private string _customSecondarySkin  = "";
    [SerializeField]
    private string _customSecondaryStill = "";

    /// <summary>
    /// This class stores and exposes this array, and SetObjectsStrings does not read it.
    /// </summary>
    [SerializeField]
    private string[] _legacyAssociatedOutfits;

    /// <summary>
    /// Defaults to true and is exposed through Show; nothing in this class reads it.
    /// </summary>
    [SerializeField]
    private bool _show = true;

    /// <summary>
    /// When true, OutfitSkin points at "&lt;_name&gt;_multiply" instead of "&lt;_name&gt;_skin",
    /// unless _customSkin is set, because that override is applied later and wins.
    /// </summary>
    [SerializeField]
    private bool _multiplyInsteadOfSkin;

    /// <summary>
    /// Requires _name to be set and DollifyManager.Instance.SelectedDoll to be non-null. Call it
    /// again after either changes, since nothing in this class refreshes these strings.
    /// </summary>
    public override void SetObjectsStrings()
    {
        if (DollifyManager.Instance.SelectedDoll.DollGender == Doll.Gender.Female)
        {
            // Custom overrides always resolve under this folder whatever _assetsFolder holds; for
            // example, _customSkin "base" gives "Art/Outfits/base_skin".
            string commonAssetsPath = "Art/Outfits/";

            // For example, _assetsFolder "Outfits" and _name "dress_01" give
            // "Art/Outfits/dress_01/", so OutfitIcon becomes "Art/Outfits/dress_01/dress_01_icon".
            _assetsPath = "Art/" + _assetsFolder + "/" + _name + "/";
            OutfitIcon = _assetsPath + _name + "_icon";
            OutfitSkin = _assetsPath + _name + "_skin";
            if(_multiplyInsteadOfSkin)
                OutfitSkin = _assetsPath + _name + "_multiply";
            // Still and softlight sit in the outfit folder itself, not in the _primary subfolder.
            OutfitStill = _assetsPath + _name + "_still";
            OutfitSoftlight = _assetsPath + _name + "_softlight";

            // This runs after the multiply choice, so a custom skin replaces it.
            if (!_customSkin.Equals(""))
                OutfitSkin = commonAssetsPath + _customSkin + "_skin";
            if (!_customIcon.Equals(""))
                OutfitIcon = commonAssetsPath + _customIcon + "_icon";

            // Primary layers live one folder deeper, so OutfitMain becomes
            // "Art/Outfits/dress_01/dress_01_primary/dress_01_primary_main".
            string pathPrimary = "Art/" + _assetsFolder + "/" + _name + "/" + _name + "_primary/";
            string namePrimary = _name + "_primary";
            OutfitMain = (pathPrimary + namePrimary) + "_main";
            OutfitShadows = (pathPrimary + namePrimary) + "_shadows";
            OutfitDarker = (pathPrimary + namePrimary) + "_darker";
            OutfitHighlights = (pathPrimary + namePrimary) + "_highlights";
            OutfitOutlines = (pathPrimary + namePrimary) + "_outlines";
            OutfitTextures = (pathPrimary + namePrimary) + "_texture";
            OutfitMultiplyTexture = (pathPrimary + namePrimary) + "_multiply_texture";
            if (!_customStill.Equals(""))
                OutfitStill = commonAssetsPath + _customStill + "_still";

            // The secondary set repeats the primary layers and also builds skin and still, for
            // example "Art/Outfits/dress_01/dress_01_secondary/dress_01_secondary_skin"; no
            // secondary icon or softlight is built.
            string pathSecondary = "Art/" + _assetsFolder + "/" + _name + "/" + _name + "_secondary/";
            string nameSecondary = _name + "_secondary";
            SecondaryOutfitSkin = (pathSecondary + nameSecondary) + "_skin";
            SecondaryOutfitMain = (pathSecondary + nameSecondary) + "_main";
            SecondaryOutfitShadows = (pathSecondary + nameSecondary) + "_shadows";
            SecondaryOutfitDarker = (pathSecondary + nameSecondary) + "_darker";
            SecondaryOutfitHighlights = (pathSecondary + nameSecondary) + "_highlights";
            SecondaryOutfitOutlines = (pathSecondary + nameSecondary) + "_outlines";
            SecondaryOutfitTextures = (pathSecondary + nameSecondary) + "_texture";
            SecondaryOutfitMultiplyTexture = (pathSecondary + nameSecondary) + "_multiply_texture";
            SecondaryOutfitStill = (pathSecondary + nameSecondary) + "_still";
            if (!_customSecondarySkin.Equals(""))
                SecondaryOutfitSkin = commonAssetsPath + _customSecondarySkin + "_skin";
            if (!_customSecondaryStill.Equals(""))
                SecondaryOutfitStill = commonAssetsPath + _customSecondaryStill + "_still";
        }
        else
        {
            // Dolls of any other gender get the same names with no folder, such as "dress_01_icon"
            // and "dress_01_primary_main"; custom overrides are also bare, so "base" gives
            // "base_skin".
            OutfitIcon = _name + "_icon";
            OutfitSkin = _name + "_skin";
            if(_multiplyInsteadOfSkin)
                OutfitSkin = _name + "_multiply";
            OutfitStill = _name + "_still";
            OutfitSoftlight = _name + "_softlight";

            if (!_customSkin.Equals(""))
                OutfitSkin = _customSkin + "_skin";
            if (!_customIcon.Equals(""))
                OutfitIcon = _customIcon + "_icon";

            string namePrimary = _name + "_primary";
            OutfitMain = namePrimary + "_main";
            OutfitShadows = namePrimary + "_shadows";
            OutfitDarker = namePrimary + "_darker";
            OutfitHighlights = namePrimary + "_highlights";
            OutfitOutlines = namePrimary + "_outlines";
            OutfitTextures = namePrimary + "_texture";
            OutfitMultiplyTexture = namePrimary + "_multiply_texture";
            if (!_customStill.Equals(""))
                OutfitStill = _customStill + "_still";

            string nameSecondary = _name + "_secondary";
            SecondaryOutfitSkin = nameSecondary + "_skin";
            SecondaryOutfitMain = nameSecondary + "_main";
            SecondaryOutfitShadows = nameSecondary + "_shadows";
            SecondaryOutfitDarker = nameSecondary + "_darker";
            SecondaryOutfitHighlights = nameSecondary + "_highlights";
            SecondaryOutfitOutlines = nameSecondary + "_outlines";
            SecondaryOutfitTextures = nameSecondary + "_texture";
            SecondaryOutfitMultiplyTexture = nameSecondary + "_multiply_texture";
            SecondaryOutfitStill = nameSecondary + "_still";
            if (!_customSecondarySkin.Equals(""))
                SecondaryOutfitSkin = _customSecondarySkin + "_skin";
            if (!_customSecondaryStill.Equals(""))
                SecondaryOutfitStill = _customSecondaryStill + "_still";
        }
    }
    #region GETTERS and SETTERS

    /// <summary>
    /// SetObjectsStrings assigns the outfit strings through these setters, so any logic added to
    /// them runs on every path build.
    /// </summary>
    public string OutfitIcon
    {
        get { return _outfitIcon; }
        set { _outfitIcon = value; }
    }

    public string OutfitSkin
    {
        get { return _outfitSkin; }
        set { _outfitSkin = value; }
    }

    public string OutfitMain
    {
        get { return _outfitMain; }
        set { _outfitMain = value; }
    }

    public string OutfitShadows
    {
        get { return _outfitShadows; }
        set { _outfitShadows = value; }
    }

    public string OutfitDarker
    {
        get { return _outfitDarker; }
        set { _outfitDarker = value; }
    }

    public string OutfitHighlights
    {
        get { return _outfitHighlights; }
        set { _outfitHighlights = value; }
    }

    public string OutfitOutlines
    {
        get { return _outfitOutlines; }
        set { _outfitOutlines = value; }
    }

    public string OutfitTextures
    {
        get { return _outfitTextures; }
        set { _outfitTextures = value; }
    }

    public string OutfitMultiplyTexture
    {
        get { return _outfitMultiplyTexture; }
        set { _outfitMultiplyTexture = value; }
    }

    public string OutfitStill
    {
        get { return _outfitStill; }
        set { _outfitStill = value; }
    }

    public string SecondaryOutfitSkin
    {
        get { return _secondaryOutfitSkin; }
        set { _secondaryOutfitSkin = value; }
    }

    public string SecondaryOutfitMain
    {
        get { return _secondaryOutfitMain; }
        set { _secondaryOutfitMain = value; }
    }

    public string SecondaryOutfitShadows
    {
        get { return _secondaryOutfitShadows; }
        set { _secondaryOutfitShadows = value; }
    }

    public string SecondaryOutfitDarker
    {
        get { return _secondaryOutfitDarker; }
        set { _secondaryOutfitDarker = value; }
    }

    public string SecondaryOutfitHighlights
    {
        get { return _secondaryOutfitHighlights; }
        set { _secondaryOutfitHighlights = value; }
    }

    public string SecondaryOutfitOutlines
    {
        get { return _secondaryOutfitOutlines; }
        set { _secondaryOutfitOutlines = value; }
    }

    public string SecondaryOutfitTextures
    {
        get { return _secondaryOutfitTextures; }
        set { _secondaryOutfitTextures = value; }
    }
    
    public string SecondaryOutfitMultiplyTexture
    {
        get { return _secondaryOutfitMultiplyTexture; }
        set { _secondaryOutfitMultiplyTexture = value; }
    }
    
    public string SecondaryOutfitStill
    {
        get { return _secondaryOutfitStill; }
        set { _secondaryOutfitStill = value; }
    }

    public int OutfitOrder
    {
        get { return _outfitOrder; }
        set { _outfitOrder = value; }
    }

    public string OutfitSoftlight
    {
        get { return _outfitSoftlight; }
        set { _outfitSoftlight = value; }
    }

    public string[] LegacyAssociatedOutfits
    {
        get { return _legacyAssociatedOutfits; }
        set { _legacyAssociatedOutfits = value; }
    }

    public bool Show
    {
        get { return _show; }
        set { _show = value; }
    }
    #endregion
}
