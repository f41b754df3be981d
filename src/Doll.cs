/*
 * Holds one doll's saved look as plain data: gender, name, picture path, a string ID for each
 * face, hair, clothing and accessory choice, mole and freckle settings, and the placement of a
 * custom background. The class has no behavior of its own. It is marked serializable and every
 * field is a private [SerializeField], so Unity's serializer can store the private fields while
 * other code reads and writes them through matching pass-through properties.
 * DollifyManager.ConvertDollFromScriptable fills one through the long constructor. DollListManager
 * and DollListPopulator get instances from FileManager and read or change them through the
 * properties.
 */
using UnityEngine;

[System.Serializable]
public class Doll
{
    /// <summary>
    /// Female is the first member, so its value is 0 and it is the gender of any Doll whose
    /// _dollGender was never set. DollListManager.SelectDoll sends only Female dolls straight to
    /// the edit scene and every other gender through the asset download first.
    /// </summary>
    public enum Gender
    {
        Female,
        Male
    }

    [SerializeField] private Gender _dollGender;
    /// <summary>
    /// These initializers ("", "My Doll" and a blur of 1 below) survive only on objects made with
    /// the parameterless constructor, because the full constructor assigns every field, including
    /// these three, from its arguments.
    /// </summary>
    [SerializeField] private string _id = "";
    [SerializeField] private string _dollName = "My Doll";
    /// <summary>
    /// DollListPopulator.LoadSprite reads this as a file path, so a null or empty value, or a path
    /// with no file behind it, leaves the doll's list button without a sprite.
    /// </summary>
    [SerializeField] private string _picture;
    [SerializeField] private string _skinID;
    [SerializeField] private string _eyesID;
    [SerializeField] private string _eyelashesID;
    [SerializeField] private string _eyebrowsStyleID;
    [SerializeField] private string _eyebrowsColorID;
    [SerializeField] private string _mouthID;
    [SerializeField] private string _hairstyleID;
    [SerializeField] private string _hairstyleColorID;
    [SerializeField] private string _outfitID;
    [SerializeField] private string _outfitColorID;
    [SerializeField] private string _sweaterID;
    [SerializeField] private string _sweaterColorID;
    [SerializeField] private string _frecklesID;
    [SerializeField] private string _glassesID;
    [SerializeField] private string _necklaceID;
    [SerializeField] private string _earringsID;
    [SerializeField] private string _funFilterID;
    [SerializeField] private string _backgroundID;
    [SerializeField] private bool _necklaceBelow;
    /// <summary>
    /// The field holds the array reference itself, and the property hands back that same array, so
    /// changing its elements after assignment changes this doll.
    /// </summary>
    [SerializeField] private Mole[] _moles;
    [SerializeField] private bool _frecklesMaskActive;
    [SerializeField] private float _frecklesTransparency;
    [SerializeField] private float _frecklesMaskTransparency;
    /// <summary>
    /// This flag and BackgroundID are stored side by side and nothing here makes them exclusive;
    /// the custom path, scale, position and size delta fields are kept whether or not the flag is
    /// set.
    /// </summary>
    [SerializeField] private bool _usingCustomBackground;
    [SerializeField] private string _customBackgroundPath;
    [SerializeField] private Vector3 _customBackgroundScale;
    [SerializeField] private Vector3 _customBackgroundPosition;
    [SerializeField] private Vector3 _customBackgroundSizeDelta;
    /// <summary>
    /// No range is enforced on the blur value, the rotation or the two freckle transparency floats;
    /// the properties store whatever they are given.
    /// </summary>
    [SerializeField] private int _backgroundBlur = 1;
    [SerializeField] private float _backgroundRotation;
    [SerializeField] private string _beardID;
    [SerializeField] private string _beardColorID;
    [SerializeField] private string _secondaryOutfitColorID;
    [SerializeField] private string _secondarySweaterColorID;
    [SerializeField] private string _hatColorID;

    /// <summary>
    /// Leaves every field at its initializer or type default: Female, ID "", name "My Doll", blur
    /// 1, null strings and moles, false flags, and zero floats and vectors.
    /// </summary>
    public Doll() {}



    /// <summary>
    /// Takes all 39 fields positionally, one parameter each, in an order that departs from the
    /// field order (blur and rotation come before the size delta). Most neighbouring parameters are
    /// strings, so swapping two arguments still compiles and silently puts an ID in the wrong slot;
    /// callers such as ConvertDollFromScriptable must match this list exactly.
    /// </summary>
    public Doll(Gender pDollGender, string id, string dollName, string picture, string skinID, string eyesID, string eyelashesID, string eyebrowsStyleID, string eyebrowsColorID, 
        string mouthID, string hairstyleID, string hairstyleColorID, string outfitID, string outfitColorID, string pSweaterID, string pSweaterColorID, string frecklesID, string glassesID, string necklaceID, string earringsID,
        string funFilterID, string backgroundID, bool necklaceBelow, Mole[] moles, bool frecklesMaskActive, float frecklesTransparency, float frecklesMaskTransparency, bool pUsingCustomBackground, string pCustomBackgroundPath, Vector3 pCustomBackgroundScale, Vector3 pCustomBackgroundPosition, int pBackgroundBlur, float pBackgroundRotation, Vector3 pCustomBackgroundSizeDelta, 
        string pBeardID, string pBeardColorID, string pSecondaryOutfitColorID, string pSecondarySweaterColorID, string pHatColorID)
    {
        // Assigning through the properties gives the same result as assigning the fields, since
        // each setter only stores its value.
        DollGender = pDollGender;
        Id = id;
        DollName = dollName;
        Picture = picture;
        SkinID = skinID;
        EyesID = eyesID;
        EyelashesID = eyelashesID;
        EyebrowsStyleID = eyebrowsStyleID;
        EyebrowsColorID = eyebrowsColorID;
        MouthID = mouthID;
        HairstyleID = hairstyleID;
        HairstyleColorID = hairstyleColorID;
        OutfitID = outfitID;
        OutfitColorID = outfitColorID;
        SweaterID = pSweaterID;
        SweaterColorID = pSweaterColorID;
        FrecklesID = frecklesID;
        GlassesID = glassesID;
        NecklaceID = necklaceID;
        EarringsID = earringsID;
        FunFilterID = funFilterID;
        BackgroundID = backgroundID;
        NecklaceBelow = necklaceBelow;
        Moles = moles;
        FrecklesMaskActive = frecklesMaskActive;
        FrecklesTransparency = frecklesTransparency;
        FrecklesMaskTransparency = frecklesMaskTransparency;
        UsingCustomBackground = pUsingCustomBackground;
        CustomBackgroundPath = pCustomBackgroundPath;
        CustomBackgroundScale = pCustomBackgroundScale;
        CustomBackgroundPosition = pCustomBackgroundPosition;
        BackgroundBlur = pBackgroundBlur;
        BackgroundRotation = pBackgroundRotation;
        CustomBackgroundSizeDelta = pCustomBackgroundSizeDelta;
        BeardID = pBeardID;
        BeardColorID = pBeardColorID;
        SecondaryOutfitColorID = pSecondaryOutfitColorID;
        SecondarySweaterColorID = pSecondarySweaterColorID;
        HatColorID = pHatColorID;
    }

    /// <summary>
    /// Every property is a plain get/set over its field with no checks or change notification, so
    /// any ID may be left null and nothing here reacts to edits.
    /// </summary>
    public string Id { get => _id; set => _id = value; }
    public string DollName { get => _dollName; set => _dollName = value; }
    public string Picture { get => _picture; set => _picture = value; }
    public string SkinID { get => _skinID; set => _skinID = value; }
    public string EyesID { get => _eyesID; set => _eyesID = value; }
    public string EyelashesID { get => _eyelashesID; set => _eyelashesID = value; }
    public string EyebrowsStyleID { get => _eyebrowsStyleID; set => _eyebrowsStyleID = value; }
    public string EyebrowsColorID { get => _eyebrowsColorID; set => _eyebrowsColorID = value; }
    public string MouthID { get => _mouthID; set => _mouthID = value; }
    public string HairstyleID { get => _hairstyleID; set => _hairstyleID = value; }
    public string OutfitID { get => _outfitID; set => _outfitID = value; }
    public string FrecklesID { get => _frecklesID; set => _frecklesID = value; }
    public string GlassesID { get => _glassesID; set => _glassesID = value; }
    public string NecklaceID { get => _necklaceID; set => _necklaceID = value; }
    public string EarringsID { get => _earringsID; set => _earringsID = value; }
    public string FunFilterID { get => _funFilterID; set => _funFilterID = value; }
    public string BackgroundID { get => _backgroundID; set => _backgroundID = value; }
    public string HairstyleColorID { get => _hairstyleColorID; set => _hairstyleColorID = value; }
    public string OutfitColorID { get => _outfitColorID; set => _outfitColorID = value; }
    public Mole[] Moles { get => _moles; set => _moles = value; }
    public bool NecklaceBelow { get => _necklaceBelow; set => _necklaceBelow = value; }
    public bool FrecklesMaskActive { get => _frecklesMaskActive; set => _frecklesMaskActive = value; }
    public float FrecklesTransparency { get => _frecklesTransparency; set => _frecklesTransparency = value; }
    public float FrecklesMaskTransparency { get => _frecklesMaskTransparency; set => _frecklesMaskTransparency = value; }
    public bool UsingCustomBackground { get => _usingCustomBackground; set => _usingCustomBackground = value; }
    public string CustomBackgroundPath { get => _customBackgroundPath; set => _customBackgroundPath = value; }
    public Vector3 CustomBackgroundScale { get => _customBackgroundScale; set => _customBackgroundScale = value; }
    public Vector3 CustomBackgroundPosition { get => _customBackgroundPosition; set => _customBackgroundPosition = value; }
    public int BackgroundBlur { get => _backgroundBlur; set => _backgroundBlur = value; }
    public float BackgroundRotation { get => _backgroundRotation; set => _backgroundRotation = value; }
    public Vector3 CustomBackgroundSizeDelta { get => _customBackgroundSizeDelta; set => _customBackgroundSizeDelta = value; }
    public Gender DollGender { get => _dollGender; set => _dollGender = value; }
    public string SweaterID { get => _sweaterID; set => _sweaterID = value; }
    public string SweaterColorID { get => _sweaterColorID; set => _sweaterColorID = value; }
    public string BeardID { get => _beardID; set => _beardID = value; }
    public string BeardColorID { get => _beardColorID; set => _beardColorID = value; }
    public string SecondaryOutfitColorID { get => _secondaryOutfitColorID; set => _secondaryOutfitColorID = value; }
    public string SecondarySweaterColorID { get => _secondarySweaterColorID; set => _secondarySweaterColorID = value; }
    public string HatColorID { get => _hatColorID; set => _hatColorID = value; }
}
