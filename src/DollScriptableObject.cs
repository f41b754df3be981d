/*
 * Describes one complete doll: gender, name, picture and id, one reference per feature asset, and
 * settings for freckles, moles, necklace placement and a custom background. The constructor fills
 * every field except the id from its arguments. The properties then give plain read and write
 * access with no validation, so any reference may be null. Several slots share a type, so the
 * asset type alone does not tell which part of the doll a value belongs to.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "NewDoll", menuName = "Doll")]
[System.Serializable]
public class DollScriptableObject : ScriptableObject
{
    #region Dolls Varibles 

    [SerializeField] private Doll.Gender _dollGender;
    [SerializeField] private string _picture;

    /// <summary>
    /// Each feature field holds a reference to a shared asset rather than a copy, so editing that
    /// asset affects every doll that points at it.
    /// </summary>
    [SerializeField] private SkinScriptableObject _skin;
    [SerializeField] private EyesScriptableObject _eyes;
    [SerializeField] private EyelashesScriptableObject _eyelashes;
    [SerializeField] private EyebrowsStyleScriptableObject _eyebrowsStyle;
    [SerializeField] private EyebrowsColorScriptableObject _eyebrowsColor;
    [SerializeField] private MouthScriptableObject _mouth;
    [SerializeField] private HairstyleScriptableObject _hairstyle;
    [SerializeField] private HairstyleColorScriptableObject _hairstyleColor;
    [SerializeField] private OutfitScriptableObject _outfit;
    [SerializeField] private OutfitColorScriptableObject _outfitColor;
    /// <summary>
    /// The sweater reuses the outfit asset types, so the compiler sees sweater and outfit values as
    /// interchangeable and only the field keeps them apart.
    /// </summary>
    [SerializeField] private OutfitScriptableObject _sweater;
    [SerializeField] private OutfitColorScriptableObject _sweaterColor;
    [SerializeField] private FrecklesScriptableObject _freckles;
    [SerializeField] private GlassesScriptableObject _glasses;
    [SerializeField] private NecklaceScriptableObject _necklace;
    [SerializeField] private EarringsScriptableObject _earrings;
    [SerializeField] private FunFilterScriptableObject _funFilter;
    [SerializeField] private BackgroundScriptableObject _background;
    /// <summary>
    /// The constructor does not set this, so a doll built through it keeps the empty id until Id is
    /// assigned.
    /// </summary>
    [SerializeField] private string _id = "";
    /// <summary>
    /// This default only lasts when the constructor is not used. The constructor body runs after
    /// the initializer and overwrites the name with its dollName argument, even when that argument
    /// is null.
    /// </summary>
    [SerializeField] private string _dollName = "My Doll";

    [SerializeField] private bool _necklaceBelow;
    /// <summary>
    /// The constructor stores the caller's array reference, not a copy, so later changes to that
    /// array's elements show through Moles.
    /// </summary>
    [SerializeField] private Mole[] _moles;
    /// <summary>
    /// Freckles keep an on flag for the mask and separate transparency values for the freckles and
    /// for the mask; no range is enforced on either float.
    /// </summary>
    [SerializeField] private bool _frecklesMaskActive;
    [SerializeField] private float _frecklesTransparency;
    [SerializeField] private float _frecklesMaskTransparency;

    /// <summary>
    /// Custom background settings: a path, a scale, a position and a size delta, plus a blur level
    /// and a rotation. Vector3 is a struct, so each value is copied in and out.
    /// </summary>
    [SerializeField] private bool _usingCustomBackground;
    [SerializeField] private string _customBackgroundPath;
    [SerializeField] Vector3 _customBackgroundScale;
    [SerializeField] Vector3 _customBackgroundPosition;
    /// <summary>
    /// The default of 1 holds only for assets that skip the constructor, which replaces it with
    /// pBackgroundBlur, including 0 or a negative value.
    /// </summary>
    [SerializeField] int _backgroundBlur = 1;
    [SerializeField] float _backgroundRotation;
    [SerializeField] Vector3 _customBackgroundSizeDelta;

    /// <summary>
    /// The beard color reuses the hairstyle color type, so it has the same five layers as hair:
    /// outlines, highlights, main, shadows and back blur darker.
    /// </summary>
    [SerializeField] BeardScriptableObject _beard;
    [SerializeField] HairstyleColorScriptableObject _beardColor;

    /// <summary>
    /// Extra color slots for a second outfit color, a second sweater color and a hat color, all of
    /// the same type as OutfitColor.
    /// </summary>
    [SerializeField] private OutfitColorScriptableObject _secondaryOutfitColor;
    [SerializeField] private OutfitColorScriptableObject _secondarySweaterColor;
    [SerializeField] private OutfitColorScriptableObject _hatColor;

    #endregion 

    

    #region Constructor

    /// <summary>
    /// Takes thirty-eight positional arguments and assigns each to its field. Many neighbouring
    /// parameters share a type: outfit and sweater, the outfit color slots, the two freckle floats,
    /// scale and position. Arguments must therefore follow this exact order, because a swapped pair
    /// still compiles.
    /// </summary>
    public DollScriptableObject(Doll.Gender pDollGender, string picture, string dollName, SkinScriptableObject skin, EyesScriptableObject eyes, EyelashesScriptableObject eyelashes, EyebrowsStyleScriptableObject eyebrowsStyle, EyebrowsColorScriptableObject eyebrowsColor, MouthScriptableObject mouth, HairstyleScriptableObject hairstyle, HairstyleColorScriptableObject hairstyleColor, OutfitScriptableObject outfit, OutfitColorScriptableObject outfitColor, OutfitScriptableObject pSweater, OutfitColorScriptableObject pSweaterColor, FrecklesScriptableObject freckles, GlassesScriptableObject glasses, NecklaceScriptableObject necklace, EarringsScriptableObject earrings, FunFilterScriptableObject funFilter, BackgroundScriptableObject background, bool necklaceBelow, Mole[] moles, bool frecklesMaskActive, float frecklesTransparency, float frecklesMaskTransparency, bool pUsingCustomBackground, string pCustomBackgroundPath, Vector3 pCustomBackgroundScale, Vector3 pCustomBackgroundPosition, int pBackgroundBlur, float pBackgroundRotation, Vector3 pCustomBackgroundSizeDelta, BeardScriptableObject pBeard, HairstyleColorScriptableObject pBeardColor, OutfitColorScriptableObject pSecondaryOutfitColor, OutfitColorScriptableObject pSecondarySweaterColor, OutfitColorScriptableObject pHatColor)
    {
        // Goes through the property, whose setter only assigns the field, so this is the same as
        // writing _dollGender directly; BackgroundBlur and BackgroundRotation below work the same
        // way.
        DollGender = pDollGender;

        _picture = picture;
        _dollName = dollName;
        _skin = skin;
        _eyes = eyes;
        _eyelashes = eyelashes;
        _eyebrowsStyle = eyebrowsStyle;
        _eyebrowsColor = eyebrowsColor;
        _mouth = mouth;
        _hairstyle = hairstyle;
        _hairstyleColor = hairstyleColor;
        _outfit = outfit;
        _outfitColor = outfitColor;
        _sweater = pSweater;
        _sweaterColor = pSweaterColor;
        _freckles = freckles;
        _glasses = glasses;
        _necklace = necklace;
        _earrings = earrings;
        _funFilter = funFilter;
        _background = background;
        _necklaceBelow = necklaceBelow;
        _moles = moles;
        _frecklesMaskActive = frecklesMaskActive;
        _frecklesTransparency = frecklesTransparency;
        _frecklesMaskTransparency = frecklesMaskTransparency;
        _usingCustomBackground = pUsingCustomBackground;
        _customBackgroundPath = pCustomBackgroundPath;
        _customBackgroundScale = pCustomBackgroundScale;
        _customBackgroundPosition = pCustomBackgroundPosition;
        BackgroundBlur = pBackgroundBlur;
        BackgroundRotation = pBackgroundRotation;
        _customBackgroundSizeDelta = pCustomBackgroundSizeDelta;
        _beard = pBeard;
        _beardColor = pBeardColor;
        _secondaryOutfitColor = pSecondaryOutfitColor;
        _secondarySweaterColor = pSecondarySweaterColor;
        _hatColor = pHatColor;
    }

    #endregion

    #region Getter and Setter 

    /// <summary>
    /// Pass-through accessors with no validation; setting one only replaces the stored reference or
    /// value.
    /// </summary>
    public SkinScriptableObject Skin { get => _skin; set => _skin = value; }
    public EyesScriptableObject Eyes { get => _eyes; set => _eyes = value; }
    public EyelashesScriptableObject Eyelashes { get => _eyelashes; set => _eyelashes = value; }
    public EyebrowsStyleScriptableObject EyebrowsStyle { get => _eyebrowsStyle; set => _eyebrowsStyle = value; }
    public EyebrowsColorScriptableObject EyebrowsColor { get => _eyebrowsColor; set => _eyebrowsColor = value; }
    public MouthScriptableObject Mouth { get => _mouth; set => _mouth = value; }
    public HairstyleScriptableObject Hairstyle { get => _hairstyle; set => _hairstyle = value; }
    public OutfitScriptableObject Outfit { get => _outfit; set => _outfit = value; }
    public FrecklesScriptableObject Freckles { get => _freckles; set => _freckles = value; }
    public GlassesScriptableObject Glasses { get => _glasses; set => _glasses = value; }
    public NecklaceScriptableObject Necklace { get => _necklace; set => _necklace = value; }
    public EarringsScriptableObject Earrings { get => _earrings; set => _earrings = value; }
    public FunFilterScriptableObject FunFilter { get => _funFilter; set => _funFilter = value; }
    public BackgroundScriptableObject Background { get => _background; set => _background = value; }
    public string DollName { get => _dollName; set => _dollName = value; }
    public string Picture { get => _picture; set => _picture = value; }
    public string Id { get => _id; set => _id = value; }
    public HairstyleColorScriptableObject HairstyleColor { get => _hairstyleColor; set => _hairstyleColor = value; }
    public OutfitColorScriptableObject OutfitColor { get => _outfitColor; set => _outfitColor = value; }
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
    public Doll.Gender DollGender { get => _dollGender; set => _dollGender = value; }
    public OutfitScriptableObject Sweater { get => _sweater; set => _sweater = value; }
    public OutfitColorScriptableObject SweaterColor { get => _sweaterColor; set => _sweaterColor = value; }
    public BeardScriptableObject Beard { get => _beard; set => _beard = value; }
    public HairstyleColorScriptableObject BeardColor { get => _beardColor; set => _beardColor = value; }
    public OutfitColorScriptableObject SecondaryOutfitColor { get => _secondaryOutfitColor; set => _secondaryOutfitColor = value; }
    public OutfitColorScriptableObject SecondarySweaterColor { get => _secondarySweaterColor; set => _secondarySweaterColor = value; }
    public OutfitColorScriptableObject HatColor { get => _hatColor; set => _hatColor = value; }

    #endregion
}
