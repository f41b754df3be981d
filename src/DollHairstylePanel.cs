/*
 * Runs the hairstyle tab of the doll editor. Awake loads every hairstyle, hair color and hat color
 * asset from their Resources folders. AddButtons builds one button per hairstyle that fits the
 * current doll's gender and spreads the buttons over two scrolling rows. Clicking a button goes
 * through DoTask, which stores the hairstyle on the current doll. LoadFeature fetches the layered
 * hair and hat sprites, from Resources or, for male dolls, from the hairstyle asset bundle, and
 * ChangeHairstyle puts them on the layer images and hides any layer whose sprite is missing. The
 * color methods tint those same images, and the ID lookups map saved IDs back to loaded assets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Builds on DollEditPanel and uses its shared members, such as _layoutOne, _layoutTwo,
/// _panelButtonObjects, _buttonPrefab, _itemsPerScreen, _scrolling and Manager.
/// </summary>
public class DollHairstylePanel : DollEditPanel
{
  // Hairstyle layer images

  [SerializeField]
  private Image _backImage;
  
  /// <summary>
  /// The skin layer's object must also carry a BlendModes.BlendModeEffect, because ChangeHairstyle
  /// switches that component on and off together with the image.
  /// </summary>
  [SerializeField]
  private Image _skinImage;

  [SerializeField]
  private Image _blurImage;

  [SerializeField]
  private Image _mainImage;

  [SerializeField]
  private Image _shadowsImage;
  
  [SerializeField]
  private Image _darkerImage;

  [SerializeField]
  private Image _highlightsImage;

  [SerializeField]
  private Image _outlinesImage;
	
  [SerializeField]
  private Image _stillImage;
  
  // Hat images
  
  [SerializeField]
  private Image _hatMultiply;

  /// <summary>
  /// Hat images differ from the hair layers: ChangeHairstyle gives them a new sprite only when it
  /// is non-null, so a disabled hat image keeps its old sprite until a later hat replaces it.
  /// </summary>
  [SerializeField]
  private Image _hatMain;
	
  [SerializeField]
  private Image _hatShadows;

  [SerializeField]
  private Image _hatDarker;
	
  [SerializeField]
  private Image _hatHighlights;

  [SerializeField]
  private Image _hatOutlines;
	
  /// <summary>
  /// Like _hatMultiply, this object needs a BlendModeEffect that is toggled with the image, and
  /// ChangeHatColor never tints either of them.
  /// </summary>
  [SerializeField]
  private Image _hatSoftlight;
  
  // Color button icon

  [SerializeField]
  private Sprite _colorButtonIcon;
  
  public int CurrentHairstyleOrder
  {
  	get
    {
      return _currentHairstyleOrder;
    }
    set
    {
      _currentHairstyleOrder = value;
    }
  }

  /// <summary>
  /// Filled in Awake from the hairstyle colors folder and searched one entry at a time by
  /// GetHairstyleColorFromID.
  /// </summary>
  public HairstyleColorScriptableObject[] HairstyleColorsList
  {
    get
    {
      return _hairstyleColorsList;
    }
    set
    {
      _hairstyleColorsList = value;
    }
  }
	
	public Sprite ColorButtonIcon
	{
		get
		{
		  return _colorButtonIcon;
		}
		set
		{
		  _colorButtonIcon = value;
		}
	}
	
	/// <summary>
	/// Holds the flag of the last hairstyle applied, which ChangeHairstyle writes. Setting it
	/// through this property does not move the glasses; only ChangeHairstyle reparents them.
	/// </summary>
	public bool PlacingGlassesBehindStill
	{
		get
		{
		  return _placingGlassesBehindStill;
		}
		set
		{
		  _placingGlassesBehindStill = value;
		}
	}

	/// <summary>
	/// Reset to false at the start of every LoadFeature. It becomes true only for a male doll whose
	/// hairstyle finds a hat main sprite in the asset bundle.
	/// </summary>
	public bool DualColorView
	{
		get
		{
		  return _dualColorView;
		}
		set
		{
		  _dualColorView = value;
		}
	}

	/// <summary>
	/// Filled in Awake. GetHatColorFromID falls back to _emptyHatColor when no entry here matches.
	/// </summary>
	public OutfitColorScriptableObject[] HatColorsList
	{
		get
		{
		  return _hatColorsList;
		}
		set
		{
		  _hatColorsList = value;
		}
	}

	/// <summary>
	/// The Mask and its Image are always toggled as a pair. Awake turns both off, and
	/// ChangeHairstyle sets them from the hairstyle's HideEars flag.
	/// </summary>
	[SerializeField]
	private Mask _earsMask;			// Ears mask, to hide the ears underneath hats that cover them

	/// <summary>
	/// Folder paths relative to a Resources directory, read by Resources.LoadAll in Awake.
	/// </summary>
	[SerializeField]
	private const string RESOURCES_FOLDER_PATH = "Hairstyles";
	[SerializeField]
	private const string COLOR_RESOURCES_FOLDER_PATH = "HairstylesColors";
	[SerializeField]
	private const string OUTFITS_COLOR_RESOURCES_FOLDER_PATH = "OutfitsColors";

	/// <summary>
	/// The character picture and the hairstyle front are the two possible parents of
	/// _glassesTransform, and ChangeHairstyle moves the glasses between them.
	/// </summary>
	[SerializeField]
	private Transform _characterPicTransform;
	[SerializeField]
	private Transform _hairstyleFrontTransform;
	[SerializeField]
	private Transform _glassesTransform;

	/// <summary>
	/// Returned by GetHatColorFromID when no hat color has the requested ID, so that method never
	/// returns null because of a failed match.
	/// </summary>
	[SerializeField]
	private OutfitColorScriptableObject _emptyHatColor;

	// AssetBundle variable that contains hairstyles

	AssetBundle _hairAssetBundle;

	private bool _placingGlassesBehindStill;

	private int _currentHairstyleOrder;

	/// <summary>
	/// Holds every hairstyle asset found in the Resources folder, for both genders, in the order
	/// LoadAll gives. AddButtons filters it by the doll's gender, and GetFeatureFromID searches it.
	/// </summary>
	private HairstyleScriptableObject[] _hairstyleList;
	
	private HairstyleColorScriptableObject[] _hairstyleColorsList;

	private OutfitColorScriptableObject[] _hatColorsList;

	private bool _dualColorView;

	// Awake method of the hairstyle panel

	public override void Awake ()
	{
		// Load the hairstyles from resources
		
		Debug.LogWarning ("BEFORE HAIRSTYLE STRINGS CREATION. GENDER: " + DollCreatorManager.Instance.CurrentDoll.DollGender);

		// The list is loaded once here, so AddButtons, GetFeatureFromID and LoadFeature depend on
		// Awake having run first.
		_hairstyleList = Resources.LoadAll<HairstyleScriptableObject>(RESOURCES_FOLDER_PATH);

		for (int l = 0; l < _hairstyleList.Length; l++)
		{
			// Each asset is prepared with SetObjectsStrings right after loading, before any button
			// or sprite lookup reads its string fields.
			_hairstyleList[l].SetObjectsStrings();
		}

		// The ears start uncovered until a hairstyle with HideEars is applied.
		_earsMask.enabled = false;
		_earsMask.GetComponent<Image>().enabled = false;

		// Create the list of colors
		
		HairstyleColorsList = Resources.LoadAll<HairstyleColorScriptableObject> (COLOR_RESOURCES_FOLDER_PATH);

		// Create the list of hat colors

		HatColorsList = Resources.LoadAll<OutfitColorScriptableObject> (OUTFITS_COLOR_RESOURCES_FOLDER_PATH);

		// base.Awake runs last, after all three asset lists are filled.
		base.Awake();
	}

	public override void Initialize()
	{
		// Records the doll's current hairstyle as the selected feature before the base
		// initialization runs.
		_currentSelectedDollFeature = Manager.CurrentDoll.Hairstyle;

		_scrolling.DoCheck = true;

		// Both rows use 160 spacing while hairstyle buttons are shown, and Exit sets them back to
		// 55.
		_layoutOne.spacing = 160.0f;
		_layoutTwo.spacing = 160.0f;

		base.Initialize();
	}

	public override void SetCurrentSelectedDollFeature ()
	{
		_currentSelectedDollFeature = Manager.CurrentDoll.Hairstyle;

		base.SetCurrentSelectedDollFeature ();
	}

	public override void AddButtons()
	{
		// iterationCount counts the buttons placed in the current block. Each time it reaches
		// _itemsPerScreen, the target row flips. For example, with _itemsPerScreen 4 and 10
		// matching hairstyles, buttons 0-3 go to row one, 4-7 to row two and 8-9 back to row one.
		int iterationCount = 0;
		bool addingButtonsToBoxOne = true;			// First boxes are box one, after complete, addingButtonsToBoxOne becomes false and boxes two are filled

		_layoutOne.spacing = 160.0f;
		_layoutTwo.spacing = 160.0f;

		// Indexes the button just added and grows only for matching hairstyles. It reads
		// _panelButtonObjects from index 0 alongside each Add, so it assumes that list is empty
		// when this method starts.
		int currentPanelButtonObject = 0;

		Debug.Log ("length: " + _hairstyleList.Length);

		for (int i = 0; i < _hairstyleList.Length; i++)
		{

			// Check if this button corresponds to the gender of the doll

			bool addThisButton = false;

			// A hairstyle matches when its FemaleObject or MaleObject flag fits the doll's gender.
			// One asset can match both genders.
			if (((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
				 && (_hairstyleList[i].FemaleObject))
				|| ((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
				   && (_hairstyleList[i].MaleObject)))
			{
				Debug.Log ("Button " + i + " match!");
				addThisButton = true;
			}

			if (addThisButton)
			{
			
				// Create a new panel and add it to the box that holds the UI

				Debug.Log ("Trying to add button: " + i);

				_panelButtonObjects.Add(Instantiate(_buttonPrefab));

				if (addingButtonsToBoxOne)
				{
					Debug.Log ("index " + currentPanelButtonObject);
					Debug.Log ("Panel: " + _panelButtonObjects[currentPanelButtonObject]);
					_panelButtonObjects[currentPanelButtonObject].transform.SetParent(_viewportContentTransformOne, false);
		            // _buttonsOnTop counts only the buttons placed in row one.
		            _buttonsOnTop++;
		        }
		        else {
		        	_panelButtonObjects[currentPanelButtonObject].transform.SetParent(_viewportContentTransformTwo, false);
		        }
				
		        // Each panel has a feature/hair button. Set the sprite and functionality to this button.

				DollButtonBox currentButtonBox = _panelButtonObjects[currentPanelButtonObject].GetComponent<DollButtonBox>();

				currentButtonBox.Initialize(DollButtonBox.ShadowType.six);

		        GameObject featureButton = currentButtonBox.Button;
		        Image featureImage = currentButtonBox.ButtonImage;

		        // For male sprites, we need to load them from the asset bundle
				if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
				{
					// Male icons come from the hairstyle asset bundle and female icons from
					// Resources, and both use the same HairstyleIcon string as the asset name.
					featureImage.sprite = _hairAssetBundle.LoadAsset<Sprite>(_hairstyleList[i].HairstyleIcon);
				}
				else
				{
					featureImage.sprite = Resources.Load<Sprite>(_hairstyleList[i].HairstyleIcon);
				}

				// SetNativeSize sizes the icon to its sprite first, and preserveAspect then keeps
				// its proportions if the box resizes it.
				featureImage.SetNativeSize();
		        featureImage.transform.localPosition = new Vector3 (0.5f, 0.5f, 0.0f);
		        featureImage.preserveAspect = true;

				DollEditButton buttonScript = featureButton.GetComponent<DollEditButton>();

				// The listeners read the feature stored on their own button instead of capturing
				// the loop index i, so each button applies its own hairstyle.
				buttonScript.DollEditFeature = _hairstyleList[i];

				if (_hairstyleList[i].IsPremium)		// If premium, check if the player is premium. If it's not premium, make the button craving for premium features.
				{
					if (DollifyManager.Instance.Premium)
					{
						
						// Premium status is checked only while the buttons are built. A later
						// change to Premium affects these listeners only after the buttons are
						// rebuilt.
						buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
					}
					else {
						currentButtonBox.EnablePremiumIcon();

						buttonScript.onClick.AddListener(() => OpenPremiumScreen());
					}
				}
				else
				{
					buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
				}

				iterationCount++;

				if (iterationCount == _itemsPerScreen)
				{
					iterationCount = 0;

					if (addingButtonsToBoxOne)
					{
						addingButtonsToBoxOne = false;
					}
					else {
						addingButtonsToBoxOne = true;
					}
				}

				currentPanelButtonObject++;

			}

		}

		// The base step runs after all hairstyle buttons exist.
		base.AddButtons();
	}
	
	public override void DoTask(DollFeatureScriptableObject pHairstyleObject)
	{
		// The cast throws InvalidCastException for any feature that is not a hairstyle. The doll
		// is updated before base.DoTask runs.
		Manager.CurrentDoll.Hairstyle = (HairstyleScriptableObject)pHairstyleObject;		// If this is a hairstyle scriptable object...

		base.DoTask(pHairstyleObject);
	}

	/// <summary>
	/// Searches the list in order and returns the first hairstyle whose ScriptableID equals the
	/// argument, or null when none matches.
	/// </summary>
	public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
	{
		HairstyleScriptableObject returnFeature = null;

		for (int i = 0; i < _hairstyleList.Length; i++)
		{
			if (_hairstyleList[i].ScriptableID.Equals(pScriptableID))
			{
				returnFeature = _hairstyleList[i];
				i = _hairstyleList.Length;
				break;
			}
		}

		return returnFeature;
	}

	/// <summary>
	/// Works the same way over the hair color list and returns null for an unknown ID, unlike
	/// GetHatColorFromID, which returns a default.
	/// </summary>
	public HairstyleColorScriptableObject GetHairstyleColorFromID(string pHairstyleColorID)
	{
		HairstyleColorScriptableObject returnFeature = null;

		for (int i = 0; i < HairstyleColorsList.Length; i++)
		{
			if (HairstyleColorsList[i].ScriptableID.Equals(pHairstyleColorID))
			{
				returnFeature = HairstyleColorsList[i];
				i = HairstyleColorsList.Length;
				break;
			}
		}

		return returnFeature;
	}

	// When user selects a hairstyle
	
	public override void LoadFeature(DollFeatureScriptableObject pFeature)
	{
		// Load the asset bundles asset, because it is only necessary here and not repetitve

        if (_hairAssetBundle == null)
        {
            // The bundle is fetched on the first LoadFeature and kept afterwards. AddButtons reads
            // the same field when it loads male icons.
            _hairAssetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Hairstyles);
        }

        Debug.Log("Hair asset bundle null? " + (_hairAssetBundle == null));

        // The cast throws if the feature is not a HairstyleScriptableObject.
        HairstyleScriptableObject hairstyleObject = (HairstyleScriptableObject)pFeature;

        Manager.CurrentDoll.Hairstyle = hairstyleObject;

        // Check if gender is male. If so, the assets will be on the asset bundles

        Sprite back = Resources.Load<Sprite> (hairstyleObject.HairstyleBack);
        // Every layer is first looked up in Resources. For male dolls these results are then
        // replaced by bundle lookups of the same names, so a sprite missing from the bundle ends
        // up null even if Resources had it.
        Sprite skin = Resources.Load<Sprite> (hairstyleObject.HairstyleSkin);
        Sprite blur = Resources.Load<Sprite> (hairstyleObject.HairstyleBlur);
        Sprite main = Resources.Load<Sprite> (hairstyleObject.HairstyleMain);
        Sprite shadows = Resources.Load<Sprite> (hairstyleObject.HairstyleShadows);
        Sprite darker = Resources.Load<Sprite> (hairstyleObject.HairstyleDarker);
        Sprite highlights = Resources.Load<Sprite> (hairstyleObject.HairstyleHighlights);
        Sprite outlines = Resources.Load<Sprite> (hairstyleObject.HairstyleOutlines);
        Sprite still = Resources.Load<Sprite> (hairstyleObject.HairstyleStill);

        Sprite hatMultiply = Resources.Load<Sprite> (hairstyleObject.HatMultiply);
        Sprite hatMain = Resources.Load<Sprite> (hairstyleObject.HatMain);
        Sprite hatShadows = Resources.Load<Sprite> (hairstyleObject.HatShadows);
        Sprite hatDarker = Resources.Load<Sprite> (hairstyleObject.HatDarker);
        Sprite hatHighlights = Resources.Load<Sprite> (hairstyleObject.HatHighlights);
        Sprite hatOutlines = Resources.Load<Sprite> (hairstyleObject.HatOutlines);
        Sprite hatSoftlight = Resources.Load<Sprite> (hairstyleObject.HatSoftlight);

		// Cleared on every call, so female hairstyles, and male ones whose bundle has no hat main
		// sprite, leave it false.
		_dualColorView = false;

		if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
		{
			back = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleBack);
			skin = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleSkin);
			blur = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleBlur);
			Debug.Log("Getting hairstyle main: " + hairstyleObject.HairstyleMain);
			main = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleMain);
			Debug.Log("Hairstyle main null? " + (main == null));
			shadows = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleShadows);
			darker = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleDarker);
			highlights = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleHighlights);
			outlines = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleOutlines);
			still = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HairstyleStill);

        	hatMultiply = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatMultiply);
        	hatMain = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatMain);
        	hatShadows = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatShadows);
        	hatDarker = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatDarker);
        	hatHighlights = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatHighlights);
        	hatOutlines = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatOutlines);
        	hatSoftlight = _hairAssetBundle.LoadAsset<Sprite> (hairstyleObject.HatSoftlight);

			if (hatMain != null)
			{
				_dualColorView = true;
			}
		}

		// Ear hiding and glasses placement come straight from the hairstyle asset and take effect
		// in ChangeHairstyle.
		bool hideEars = hairstyleObject.HideEars;
		bool placeGlassesBehindStill = hairstyleObject.PlaceGlassesBehindStill;
         
        ChangeHairstyle(back, skin, blur, main, shadows, darker, highlights, outlines, still, hatMultiply, hatMain, hatShadows, hatDarker, hatHighlights, hatOutlines, hatSoftlight, hideEars, placeGlassesBehindStill);
		
		// The base step runs only after the layers, ears and glasses are updated.
		base.LoadFeature(pFeature);
	}
	
	/// <summary>
	/// Hair layer sprites are always assigned, null included, and each layer is enabled only when
	/// its sprite is non-null. Hat layers are disabled on null and receive a sprite only when one
	/// is given.
	/// </summary>
	private void ChangeHairstyle(Sprite pBack, Sprite pSkin, Sprite pBlur, Sprite pMain, Sprite pShadows, Sprite pDarker, Sprite pHighlights, Sprite pOutlines, Sprite pStill, Sprite pHatMultiply, Sprite pHatMain, Sprite pHatShadows, Sprite pHatDarker, Sprite pHatHighlights, Sprite pHatOutlines, Sprite pHatSoftlight, bool pHideEars, bool pPlaceGlassesBehindStill)
	{
		_backImage.sprite = pBack;
        _skinImage.sprite = pSkin;
        _blurImage.sprite = pBlur;
        _mainImage.sprite = pMain;
        _shadowsImage.sprite = pShadows;
        _darkerImage.sprite = pDarker;
        _highlightsImage.sprite = pHighlights;
        _outlinesImage.sprite = pOutlines;
        _stillImage.sprite = pStill;

		// Check for null sprites

		if (pBack == null)
		{
			_backImage.enabled = false;
		}
		else {
			_backImage.enabled = true;
		}

		if (pSkin == null)
		{
			// The skin layer's blend effect is switched together with the image, so the effect is
			// off whenever the layer is empty.
			_skinImage.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = false;
			_skinImage.enabled = false;
		}
		else {
			_skinImage.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = true;
			_skinImage.enabled = true;
		}

		if (pBlur == null)
		{
			_blurImage.enabled = false;
		}
		else {
			_blurImage.enabled = true;
		}

		if (pMain == null)
		{
			Debug.Log("Hairstyle main null. Disable.");
			_mainImage.enabled = false;
		}
		else {
			Debug.Log("Hairstyle main NOT null. Enable.");
			_mainImage.enabled = true;
		}

		if (pShadows == null)
		{
			_shadowsImage.enabled = false;
		}
		else {
			_shadowsImage.enabled = true;
		}

		if (pDarker == null)
		{
			_darkerImage.enabled = false;
		}
		else {
			_darkerImage.enabled = true;
		}

		if (pHighlights == null)
		{
			_highlightsImage.enabled = false;
		}
		else {
			_highlightsImage.enabled = true;
		}

		if (pOutlines == null)
		{
			_outlinesImage.enabled = false;
		}
		else {
			_outlinesImage.enabled = true;
		}

		if (pStill == null)
		{
			_stillImage.enabled = false;
		}
		else {
			_stillImage.enabled = true;
		}

		if (pHatMultiply == null)
		{
			// The multiply hat layer's blend effect follows the same on/off rule as the skin
			// layer.
			_hatMultiply.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = false;
			_hatMultiply.enabled = false;
		}
		else {
			_hatMultiply.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = true;
			_hatMultiply.sprite = pHatMultiply;
			_hatMultiply.enabled = true;
		}

		if (pHatMain == null)
		{
			_hatMain.enabled = false;
		}
		else {
			_hatMain.sprite = pHatMain;
			_hatMain.enabled = true;
		}

		if (pHatShadows == null)
		{
			_hatShadows.enabled = false;
		}
		else {
			_hatShadows.sprite = pHatShadows;
			_hatShadows.enabled = true;
		}

		if (pHatDarker == null)
		{
			_hatDarker.enabled = false;
		}
		else {
			_hatDarker.sprite = pHatDarker;
			_hatDarker.enabled = true;
		}

		if (pHatHighlights == null)
		{
			_hatHighlights.enabled = false;
		}
		else {
			_hatHighlights.sprite = pHatHighlights;
			_hatHighlights.enabled = true;
		}

		if (pHatOutlines == null)
		{
			_hatOutlines.enabled = false;
		}
		else {
			_hatOutlines.sprite = pHatOutlines;
			_hatOutlines.enabled = true;
		}

		if (pHatSoftlight == null)
		{
			_hatSoftlight.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = false;
			_hatSoftlight.enabled = false;
		}
		else {
			_hatSoftlight.gameObject.GetComponent<BlendModes.BlendModeEffect>().enabled = true;
			_hatSoftlight.sprite = pHatSoftlight;
			_hatSoftlight.enabled = true;
		}

		if (pHideEars)
		{
			// Both the Mask and its Image are enabled, so that hats which cover the ears can hide
			// them.
			_earsMask.enabled = true;
			_earsMask.GetComponent<Image>().enabled = true;
		}
		else {
			_earsMask.enabled = false;
			_earsMask.GetComponent<Image>().enabled = false;
		}

		_placingGlassesBehindStill = pPlaceGlassesBehindStill;
  	
  		if (_placingGlassesBehindStill)		// If hairstyle has the "glasses behind still" boolean in true, change parent transform to the hairstyle front
  		{
  			// The glasses move under the hairstyle front. Assigning parent keeps their world
  			// position. Since the glasses are already a child when childCount is read, a front
  			// with 5 children puts them at index 2, with two siblings after them.
  			_glassesTransform.parent = _hairstyleFrontTransform;
  			_glassesTransform.SetSiblingIndex(_hairstyleFrontTransform.childCount - 3);
  		}
  		else {	// Otherwise, put the glasses behind the main
  			_glassesTransform.parent = _characterPicTransform;
  			// Otherwise the glasses go under the character picture at childCount - 2. With 6
  			// children that is index 4, leaving exactly one sibling after them.
  			_glassesTransform.SetSiblingIndex(_characterPicTransform.childCount - 2);
  		}

  		// Fix the earrings
		
		DollCreatorManager.Instance.FixEarrings();

	}

	// Fix the buttons layout groups for tall and super tall devices

	public override void FixButtonsForSuperTall()
  	{
      	// Both rows get 110 spacing and -20 left and right padding, which pulls the buttons closer
      	// together and lets them reach past the row edges.
      	_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 110.0f;
      	_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;		
      	_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

      	_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 110.0f;
      	_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;		
      	_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
  }
	
	public void ChangeHairstyleColor(DollFeatureScriptableObject pDollHairstyleColor)
  {
    // The cast throws for a non-hair-color feature. Back, blur and darker all share the
    // BackBlurDarker color, while skin and still are not tinted.
    HairstyleColorScriptableObject hairstyleColorObject = (HairstyleColorScriptableObject)pDollHairstyleColor;

    Manager.CurrentDoll.HairstyleColor = hairstyleColorObject;

    _backImage.color = hairstyleColorObject.BackBlurDarker;
    _blurImage.color = hairstyleColorObject.BackBlurDarker;
    _mainImage.color = hairstyleColorObject.Main;
    _shadowsImage.color = hairstyleColorObject.Shadows;
    _darkerImage.color = hairstyleColorObject.BackBlurDarker;
    _highlightsImage.color = hairstyleColorObject.Highlights;
    _outlinesImage.color = hairstyleColorObject.Outlines;
    
  }

  public void ChangeHatColor(DollFeatureScriptableObject pDollHatColor)
  {
  	Debug.Log("Change hat color: " + pDollHatColor);

    // Only the five hat layers that take color are tinted. The multiply and softlight blend layers
    // keep their current color.
    OutfitColorScriptableObject hatColorObject = (OutfitColorScriptableObject)pDollHatColor;

    Manager.CurrentDoll.HatColor = hatColorObject;

    _hatMain.color = hatColorObject.Main;
    _hatShadows.color = hatColorObject.Shadows;
    _hatDarker.color = hatColorObject.BackBlurDarker;
    _hatHighlights.color = hatColorObject.Highlights;
    _hatOutlines.color = hatColorObject.Outlines;
    
  }

	public override void Exit()
	{
		// Sets both rows back to 55 spacing when the panel is left, undoing the 160 used for
		// hairstyle buttons.
		_layoutOne.spacing = 55.0f;
		_layoutTwo.spacing = 55.0f;

		base.Exit();
	}

	public OutfitColorScriptableObject GetHatColorFromID(string pHatColorID)
	{
		// Starts from _emptyHatColor, so an ID that matches nothing returns that default instead
		// of null.
		OutfitColorScriptableObject returnFeature = _emptyHatColor;

		for (int i = 0; i < HatColorsList.Length; i++) {
			if (HatColorsList [i].ScriptableID.Equals (pHatColorID)) {
				returnFeature = HatColorsList [i];
				i = HatColorsList.Length;
				break;
			}
		}

		Debug.Log("returning color: " + returnFeature);
		return returnFeature;
	}

}
