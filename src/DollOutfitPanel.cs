/*
 * Runs the outfit page of a doll editor. Awake loads every outfit and outfit-color asset from
 * Resources, and AddButtons builds one button per outfit that suits the current doll's gender.
 * Picking an outfit leads to LoadFeature, which loads that outfit's layered sprites and shows them
 * on the male or the female layer set. Female sprites come from Resources, while male sprites and
 * icons come from asset bundles. Each look is split into a primary and a secondary stack of
 * images, and the color methods tint the main, shadows, darker, highlights and outlines layers of
 * those stacks. Each override does its own work and then calls the DollEditPanel version, and
 * Initialize and AddButtons act differently when the instance is a DollSweaterPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using BlendModes;

/// <summary>
/// Holds four parallel sets of UI Image layers: primary and secondary, for each gender, each
/// exposed through a matching public property. The female primary and secondary sets each have a
/// multiply-texture layer that the male sets lack, so the female and male methods below are not
/// mirror images of each other.
/// </summary>
public class DollOutfitPanel : DollEditPanel
{
			/// <summary>
			/// These are the roots of the male and female layer sets. LoadFeature activates the set
			/// for the doll's gender and deactivates the other, so only one set is visible after an
			/// outfit loads.
			/// </summary>
			[SerializeField] private GameObject _maleLayers;
		[SerializeField] private GameObject _femaleLayers;

		/// <summary>
		/// Holds the last value passed to ReorderOutfitObjects. Writing it through this setter
		/// stores the number but does not re-sort any layers.
		/// </summary>
		public int CurrentOutfitOrder { get => _currentOutfitOrder; set => _currentOutfitOrder = value; }
    /// <summary>
    /// GetOutfitColorFromID reads this property rather than the field, so an array assigned here
    /// changes what that lookup searches.
    /// </summary>
    public OutfitColorScriptableObject[] OutfitColorList { get => _outfitColorList; set => _outfitColorList = value; }
    public Sprite ColorButtonIcon { get => _colorButtonIcon; set => _colorButtonIcon = value; }
    public Image PrimarySkinImageFemale { get => _primarySkinImageFemale; set => _primarySkinImageFemale = value; }
    public Image PrimaryMainImageFemale { get => _primaryMainImageFemale; set => _primaryMainImageFemale = value; }
    public Image PrimaryShadowsImageFemale { get => _primaryShadowsImageFemale; set => _primaryShadowsImageFemale = value; }
    public Image PrimaryDarkerImageFemale { get => _primaryDarkerImageFemale; set => _primaryDarkerImageFemale = value; }
    public Image PrimaryHighlightsImageFemale { get => _primaryHighlightsImageFemale; set => _primaryHighlightsImageFemale = value; }
    public Image PrimaryTexturesImageFemale { get => _primaryTexturesImageFemale; set => _primaryTexturesImageFemale = value; }
    public Image PrimaryOutlinesImageFemale { get => _primaryOutlinesImageFemale; set => _primaryOutlinesImageFemale = value; }
    public Image PrimaryMultiplyTextureImageFemale { get => _primaryMultiplyTextureImageFemale; set => _primaryMultiplyTextureImageFemale = value; }
    public Image PrimaryStillImageFemale { get => _primaryStillImageFemale; set => _primaryStillImageFemale = value; }
    public Image PrimarySkinImageMale { get => _primarySkinImageMale; set => _primarySkinImageMale = value; }
    public Image PrimaryMainImageMale { get => _primaryMainImageMale; set => _primaryMainImageMale = value; }
    public Image PrimaryShadowsImageMale { get => _primaryShadowsImageMale; set => _primaryShadowsImageMale = value; }
    public Image PrimaryDarkerImageMale { get => _primaryDarkerImageMale; set => _primaryDarkerImageMale = value; }
    public Image PrimaryHighlightsImageMale { get => _primaryHighlightsImageMale; set => _primaryHighlightsImageMale = value; }
    public Image PrimaryTexturesImageMale { get => _primaryTexturesImageMale; set => _primaryTexturesImageMale = value; }
    public Image PrimaryOutlinesImageMale { get => _primaryOutlinesImageMale; set => _primaryOutlinesImageMale = value; }
    public Image PrimaryStillImageMale { get => _primaryStillImageMale; set => _primaryStillImageMale = value; }
    public Image SecondarySkinImageMale { get => _secondarySkinImageMale; set => _secondarySkinImageMale = value; }
    public Image SecondaryMainImageMale { get => _secondaryMainImageMale; set => _secondaryMainImageMale = value; }
    public Image SecondaryShadowsImageMale { get => _secondaryShadowsImageMale; set => _secondaryShadowsImageMale = value; }
    public Image SecondaryDarkerImageMale { get => _secondaryDarkerImageMale; set => _secondaryDarkerImageMale = value; }
    public Image SecondaryHighlightsImageMale { get => _secondaryHighlightsImageMale; set => _secondaryHighlightsImageMale = value; }
    public Image SecondaryTexturesImageMale { get => _secondaryTexturesImageMale; set => _secondaryTexturesImageMale = value; }
    public Image SecondaryOutlinesImageMale { get => _secondaryOutlinesImageMale; set => _secondaryOutlinesImageMale = value; }
    public Image SecondaryStillImageMale { get => _secondaryStillImageMale; set => _secondaryStillImageMale = value; }
    public GameObject MaleLayers { get => _maleLayers; set => _maleLayers = value; }
    public GameObject FemaleLayers { get => _femaleLayers; set => _femaleLayers = value; }
    /// <summary>
    /// Shares its backing field with _dualColorView, which LoadFeature writes both directly and
    /// through this property. It is set to true at every outfit load and then cleared when the
    /// outfit has no secondary main sprite.
    /// </summary>
    public bool DualColorView { get => _dualColorView; set => _dualColorView = value; }
    public Image SecondarySkinImageFemale { get => _secondarySkinImageFemale; set => _secondarySkinImageFemale = value; }
    public Image SecondaryMainImageFemale { get => _secondaryMainImageFemale; set => _secondaryMainImageFemale = value; }
    public Image SecondaryShadowsImageFemale { get => _secondaryShadowsImageFemale; set => _secondaryShadowsImageFemale = value; }
    public Image SecondaryDarkerImageFemale { get => _secondaryDarkerImageFemale; set => _secondaryDarkerImageFemale = value; }
    public Image SecondaryHighlightsImageFemale { get => _secondaryHighlightsImageFemale; set => _secondaryHighlightsImageFemale = value; }
    public Image SecondaryTexturesImageFemale { get => _secondaryTexturesImageFemale; set => _secondaryTexturesImageFemale = value; }
    public Image SecondaryOutlinesImageFemale { get => _secondaryOutlinesImageFemale; set => _secondaryOutlinesImageFemale = value; }
    public Image SecondaryMultiplyTextureImageFemale { get => _secondaryMultiplyTextureImageFemale; set => _secondaryMultiplyTextureImageFemale = value; }
    public Image SecondaryStillImageFemale { get => _secondaryStillImageFemale; set => _secondaryStillImageFemale = value; }
    /// <summary>
    /// This class reads it only in AddButtons, for male icons on a DollSweaterPanel, and never
    /// writes it. It must therefore be set before buttons are built in that case.
    /// </summary>
    public AssetBundle SweatersAssetBundle { get => _sweatersAssetBundle; set => _sweatersAssetBundle = value; }

    /// <summary>
    /// These are the primary male layers, filled by ChangeOutfitMaleNew and tinted by
    /// ChangeOutfitColorPrimary. The skin and textures images must carry a BlendModeEffect, because
    /// that method toggles the effect through GetComponent.
    /// </summary>
    [SerializeField] Image _primarySkinImageMale;
    [SerializeField] Image _primaryMainImageMale;
    [SerializeField] Image _primaryShadowsImageMale;
    [SerializeField] Image _primaryDarkerImageMale;
    [SerializeField] Image _primaryHighlightsImageMale;
    [SerializeField] Image _primaryTexturesImageMale;
    [SerializeField] Image _primaryOutlinesImageMale;
    [SerializeField] Image _primaryStillImageMale;

    /// <summary>
    /// These are the secondary male layers. ChangeOutfitColorSecondary tints main, shadows, darker,
    /// highlights and outlines here, together with the matching female layers.
    /// </summary>
    [SerializeField] Image _secondarySkinImageMale;
    [SerializeField] Image _secondaryMainImageMale;
    [SerializeField] Image _secondaryShadowsImageMale;
    [SerializeField] Image _secondaryDarkerImageMale;
    [SerializeField] Image _secondaryHighlightsImageMale;
    [SerializeField] Image _secondaryTexturesImageMale;
    [SerializeField] Image _secondaryOutlinesImageMale;
    [SerializeField] Image _secondaryStillImageMale;

    /// <summary>
    /// These are the primary female layers. ResetSiblingIndex gives them draw indices 0 to 8 in
    /// this order: skin, main, shadows, darker, highlights, outlines, textures, multiply texture,
    /// still. The skin, textures and multiply-texture images also need a BlendModeEffect component.
    /// </summary>
    [SerializeField] Image _primarySkinImageFemale;
    [SerializeField] Image _primaryMainImageFemale;
    [SerializeField] Image _primaryShadowsImageFemale;
    [SerializeField] Image _primaryDarkerImageFemale;
    [SerializeField] Image _primaryHighlightsImageFemale;
    [SerializeField] Image _primaryTexturesImageFemale;
    [SerializeField] Image _primaryOutlinesImageFemale;
    [SerializeField] Image _primaryMultiplyTextureImageFemale;
    [SerializeField] Image _primaryStillImageFemale;

    /// <summary>
    /// These are the secondary female layers, filled by ChangeOutfitFemaleNew and tinted by
    /// ChangeOutfitColorSecondary together with the male secondary set.
    /// </summary>
    [SerializeField] Image _secondarySkinImageFemale;
    [SerializeField] Image _secondaryMainImageFemale;
    [SerializeField] Image _secondaryShadowsImageFemale;
    [SerializeField] Image _secondaryDarkerImageFemale;
    [SerializeField] Image _secondaryHighlightsImageFemale;
    [SerializeField] Image _secondaryTexturesImageFemale;
    [SerializeField] Image _secondaryOutlinesImageFemale;
    [SerializeField] Image _secondaryMultiplyTextureImageFemale;
    [SerializeField] Image _secondaryStillImageFemale;
    [SerializeField] Sprite _colorButtonIcon;

    /// <summary>
    /// GetFeatureFromID returns this asset when no loaded outfit has the requested ID, whatever the
    /// doll's gender.
    /// </summary>
    [SerializeField] OutfitScriptableObject _defaultOutfitFemale = null;
    [SerializeField] OutfitScriptableObject _emptyOutfit = null;
    /// <summary>
    /// GetOutfitColorFromID returns this asset when no color matches, so callers get it instead of
    /// null as long as it is assigned in the Inspector.
    /// </summary>
    [SerializeField] OutfitColorScriptableObject _emptyOutfitColor = null;

    /// <summary>
    /// Awake passes these folder paths to Resources.LoadAll. The outfit folder's contents decide
    /// which buttons AddButtons can create and which IDs GetFeatureFromID can find.
    /// </summary>
    [SerializeField] string _resourcesFolder = "Outfits";
    [SerializeField] string _colorResourcesFolder = "OutfitsColors";

    /// <summary>
    /// The first LoadFeature call fetches this bundle from AssetBundleManager. Later calls reuse it
    /// without asking again.
    /// </summary>
    private AssetBundle _outfitsAssetBundle;
    private AssetBundle _sweatersAssetBundle;

    //DEVNOTE: Boolean to know if we need to display the information in dual view
    private bool _dualColorView;

    private int _currentOutfitOrder;

    /// <summary>
    /// Awake fills this list once. AddButtons and GetFeatureFromID both read it and dereference it,
    /// so neither can run before Awake.
    /// </summary>
    private OutfitScriptableObject[] _outfitList;
    private OutfitColorScriptableObject[] _outfitColorList;

    #region Awake
    /// <summary>
    /// Loads the outfits and calls SetObjectsStrings on each one, then loads the colors. base.Awake
    /// runs last, so both lists are already filled when the base version executes.
    /// </summary>
    public override void Awake()
    {
        // Resources.LoadAll returns an empty array when the folder holds no matching assets. In
        // that case AddButtons adds nothing and every ID lookup falls back to
        // _defaultOutfitFemale.
        _outfitList = Resources.LoadAll<OutfitScriptableObject>(_resourcesFolder);

        for (int i = 0; i < _outfitList.Length; i++)
        {
            // SetObjectsStrings runs once per outfit here, at Awake, before AddButtons or
            // LoadFeature read that outfit.
            _outfitList[i].SetObjectsStrings();
        }

				Debug.Log("Outfit list null? " + (_outfitList == null));
        _outfitColorList = Resources.LoadAll<OutfitColorScriptableObject>(_colorResourcesFolder);
        base.Awake();
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Chooses the feature to mark as selected from the runtime type: a DollSweaterPanel reads the
    /// doll's Sweater, and any other instance reads its Outfit. Scrolling and spacing are set
    /// before base.Initialize, so they are already in place when the base version runs.
    /// </summary>
    public override void Initialize()
    {
        if (this is DollSweaterPanel)
        {
            Debug.Log("this panel is sweater");
            // The chosen feature is stored in the inherited _currentSelectedDollFeature before the
            // base initialization runs.
            _currentSelectedDollFeature = Manager.CurrentDoll.Sweater;
        }
        else
        {
            Debug.Log("this panel is outfit");
            _currentSelectedDollFeature = Manager.CurrentDoll.Outfit;
        }
        Debug.Log("Selected feature: " + _currentSelectedDollFeature);

				// Sets two columns per screen, with the value given as a float as the property
				// requires.
				_scrolling.ColumnsPerScreen = 2f;
			_scrolling.DoCheck = true;

			Debug.Log("Loaded objects in panel outfits from folder");

        //This changes the width of the elements so it fits in the screen.
        _layoutOne.spacing = 120;
        _layoutTwo.spacing = 120;

        base.Initialize();
    }
    #endregion

    #region SetCurrentSelectedFeature
    /// <summary>
    /// Unlike Initialize, this reads the doll's Outfit for any runtime type. That includes a
    /// DollSweaterPanel, unless that class overrides this method.
    /// </summary>
    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Outfit;
        base.SetCurrentSelectedDollFeature();
    }
    #endregion

    #region AddButtons
    /// <summary>
    /// Builds one button per eligible outfit and places them in alternating blocks: _itemsPerScreen
    /// buttons in row one, then the next _itemsPerScreen in row two, and so on. For example, with
    /// _itemsPerScreen 3 and seven eligible outfits, buttons 0 to 2 go to row one, 3 to 5 to row
    /// two and 6 back to row one, and _buttonsOnTop grows by 4.
    /// </summary>
    public override void AddButtons()
    {
        // counter counts the buttons in the current block and resets to zero when the block is
        // full. If _itemsPerScreen is zero or negative, counter never equals it after the
        // increment, so every button stays in row one.
        int counter = 0;
        // Spacing is set to 120 again here, matching Initialize, so rows built after Exit has set
        // it to 55 still use 120.
        _layoutOne.spacing = 120;
        _layoutTwo.spacing = 120;

        bool addingToTop = true;
        int buttonIndex = 0;

        for (int i = 0; i < _outfitList.Length; i++)
        {
            // An outfit is eligible only when its flag for the doll's current gender is set and
            // Show is true. A doll whose gender is neither Female nor Male gets no buttons.
            bool add = false;
            if ((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _outfitList[i].FemaleObject)
                || (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _outfitList[i].MaleObject))
            {
                if (_outfitList[i].Show)
                {
                    add = true;
                }
            }

            if (add)
            {
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (addingToTop)
                {
                    // buttonIndex counts only the buttons added in this call. It is used as the
                    // list index, so this relies on _panelButtonObjects being empty when
                    // AddButtons starts. Otherwise the index would point at an older button.
                    _panelButtonObjects[buttonIndex].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[buttonIndex].transform.SetParent(_viewportContentTransformTwo, false);
                }

                // Every button is forced to 400 by 200, whatever size the prefab has.
                _panelButtonObjects[buttonIndex].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
                

                DollButtonBox buttonBox = _panelButtonObjects[buttonIndex].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.four);

                GameObject buttonObject = buttonBox.Button;

                Image imageToModitify = buttonBox.ButtonImage;

								// Male icons come from an asset bundle chosen by panel type, and
								// female icons come from Resources; both use the outfit's
								// OutfitIcon string. When no sprite matches, both loaders return
								// null and the icon stays empty.
								if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
								{
										//DEVNOTE: Adding icon to the panel for outfits and sweaters
                    if (this is DollSweaterPanel)
                    {
                        imageToModitify.sprite = SweatersAssetBundle.LoadAsset<Sprite>(_outfitList[i].OutfitIcon);
                    }
                    else
                    {
                        // _outfitsAssetBundle is assigned only in LoadFeature, so for a male doll
                        // this line needs an outfit to have been loaded on this panel first.
                        imageToModitify.sprite = _outfitsAssetBundle.LoadAsset<Sprite>(_outfitList[i].OutfitIcon);
                    }
								}
								else
								{
										imageToModitify.sprite = Resources.Load<Sprite>(_outfitList[i].OutfitIcon);
								}
				
								// SetNativeSize resizes the image to the icon's own pixel size.
								// preserveAspect then keeps the icon's proportions if the image is
								// stretched later.
								imageToModitify.SetNativeSize();
				        imageToModitify.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
				        imageToModitify.preserveAspect = true;

				        DollEditButton buttonScript = buttonObject.GetComponent<DollEditButton>();
				        // The click listeners read DollEditFeature only when the button is
				        // clicked, so reassigning this property later changes what the button
				        // loads.
				        buttonScript.DollEditFeature = _outfitList[i];
				
				        // Premium status is checked only once, while the buttons are built. A
				        // premium outfit gets a loading listener only if the player already has
				        // Premium; otherwise it gets a premium icon and a listener that opens the
				        // premium screen. A later change to Premium is not reflected until
				        // AddButtons runs again.
				        if (_outfitList[i].IsPremium == true)
				        {
										//DEVNOTE: check if player has paid
				            if (DollifyManager.Instance.Premium)
				            {
				                // buttonScript is declared inside the loop body, so each lambda
				                // captures its own button rather than the last one created.
				                buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
				            }
				            else
				            {
                                buttonBox.EnablePremiumIcon();

				                buttonScript.onClick.AddListener(() => OpenPremiumScreen());
				            }
				        }
				        else
				        {
				            buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
				        }

				        counter++;

				        // Rows switch after each full block. The test is equality, so a switch
				        // happens only when counter hits _itemsPerScreen exactly.
				        if (counter == _itemsPerScreen)
				        {
				            counter = 0;
				            if (addingToTop == true)
				            {
				                addingToTop = false;
				            }
				            else
				            {
				                addingToTop = true;
				            }
				        }

				        // buttonIndex advances only for outfits that were added, while i advances
				        // for every outfit, so the two differ as soon as one outfit is skipped.
				        buttonIndex++;
		    }
        }

        base.AddButtons();
    }

    #endregion

    #region DoTask
    /// <summary>
    /// Only forwards to the base class.
    /// </summary>
    public override void DoTask(DollFeatureScriptableObject pOutfitObject)
    {
        base.DoTask(pOutfitObject);
    }
    #endregion

    #region GetFeatureFromID
    /// <summary>
    /// Searches linearly by ScriptableID, and the first outfit with an equal ID wins, so a
    /// duplicate ID hides any later entry. string.Equals is ordinal and case-sensitive, and a null
    /// pScriptableID matches nothing. When there is no match, _defaultOutfitFemale is returned for
    /// either gender.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        OutfitScriptableObject defaultOutfit = _emptyOutfit;

				Debug.Log("Outfit list null? " + (_outfitList == null), this);
				// _outfitList.Length is dereferenced here, so this method needs Awake to have
				// filled the list first.
				Debug.Log("outfits length: " + _outfitList.Length);
        Debug.Log("Loading outfit: " + pScriptableID);

        bool found = false;
        for (int i = 0; i < _outfitList.Length; i++)
        {
            if (_outfitList[i].ScriptableID.Equals(pScriptableID))
            {
                found = true;
                defaultOutfit = _outfitList[i];
                Debug.Log("found outfit: " + defaultOutfit);
                i = _outfitList.Length;
                break;
            }
        }

				if (found == false)
				{
						defaultOutfit = _defaultOutfitFemale;
				}

        return defaultOutfit;
    }
    #endregion

    /// <summary>
    /// Uses the same first-match search over OutfitColorList. No match, including a null ID,
    /// returns _emptyOutfitColor, and no gender-specific fallback is applied.
    /// </summary>
    public OutfitColorScriptableObject GetOutfitColorFromID(string pOutfitColorID)
    {
        OutfitColorScriptableObject defaultColor = _emptyOutfitColor;

        for (int i = 0; i <  OutfitColorList.Length; i++)
        {
            if (OutfitColorList[i].ScriptableID.Equals(pOutfitColorID))
            {
                defaultColor = OutfitColorList[i];
                i = OutfitColorList.Length;
                break;
            }
        }
        Debug.Log("returning color: " + defaultColor);
        return defaultColor;
    }

    /// <summary>
    /// Fetches the bundle if needed, then casts the feature, so a non-outfit feature throws
    /// InvalidCastException before the doll is touched. The doll's Outfit is set next, and then the
    /// sprites are loaded by gender and handed to that gender's change method. base.LoadFeature
    /// runs last. A doll of neither gender gets the Outfit assignment and the base call but no
    /// layer changes.
    /// </summary>
    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {

        if (_outfitsAssetBundle == null)
        {
            _outfitsAssetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Outfits);
        }

        OutfitScriptableObject outfitToLoad = (OutfitScriptableObject)pFeature;

				Debug.Log("Loading outfit. Received outfit: " + pFeature);
				Debug.Log("Converted outfit: " + outfitToLoad);

        // The doll holds the new outfit before any sprite is loaded, so it keeps this outfit even
        // if a later sprite step throws.
        Manager.CurrentDoll.Outfit = outfitToLoad;
        Debug.Log("Outfit set to current doll: " + Manager.CurrentDoll.Outfit);

        //If the user is creating a female doll, load the female sprites from Resources.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            // Dual view is turned back on for every load and stays on unless the check below
            // clears it.
            _dualColorView = true;
            FemaleLayers.gameObject.SetActive(true);
            MaleLayers.gameObject.SetActive(false);

            // Resources.Load returns null for a path with no Sprite, and each null later hides its
            // layer instead of failing.
            Sprite primaryOutfitSkin = Resources.Load<Sprite>(outfitToLoad.OutfitSkin);

            Sprite primaryOutfitMain = Resources.Load<Sprite>(outfitToLoad.OutfitMain);
            Sprite primaryOutfitShadows = Resources.Load<Sprite>(outfitToLoad.OutfitShadows);
            Sprite primaryOutfitDarker = Resources.Load<Sprite>(outfitToLoad.OutfitDarker);
            Sprite primaryOutfitHighlights = Resources.Load<Sprite>(outfitToLoad.OutfitHighlights);
            Sprite primaryOutfitOutlines = Resources.Load<Sprite>(outfitToLoad.OutfitOutlines);
            Sprite primaryOutfitTextures = Resources.Load<Sprite>(outfitToLoad.OutfitTextures);
            // ChangeOutfitFemaleNew has no parameter for this multiply-texture sprite, so it is
            // applied after that call.
            Sprite primaryOutfitMultiplyTexture = Resources.Load<Sprite>(outfitToLoad.OutfitMultiplyTexture);
            Sprite primaryOutfitStill = Resources.Load<Sprite>(outfitToLoad.OutfitStill);

            Sprite secondaryOutfitSkin = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitSkin);
            Sprite secondaryOutfitMain = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitMain);
            Sprite secondaryOutfitShadows = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitShadows);
            Sprite secondaryOutfitDarker = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitDarker);
            Sprite secondaryOutfitHighlights = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitHighlights);
            Sprite secondaryOutfitOutlines = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitOutlines);
            Sprite secondaryOutfitTextures = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitTextures);
            Sprite secondaryOutfitStill = Resources.Load<Sprite>(outfitToLoad.SecondaryOutfitStill);

            // Only the secondary main sprite decides this. For example, an outfit whose
            // SecondaryOutfitMain resolves to nothing sets DualColorView to false even when its
            // secondary skin or outlines sprites exist.
            if (secondaryOutfitMain == null)
            {
                DualColorView = false;
            }

            ChangeOutfitFemaleNew(primaryOutfitSkin,
                                        primaryOutfitMain,
                                        primaryOutfitShadows,
                                        primaryOutfitDarker,
                                        primaryOutfitHighlights,
                                        primaryOutfitOutlines,
                                        primaryOutfitTextures,
                                        primaryOutfitStill,
                                        secondaryOutfitSkin,
                                        secondaryOutfitMain,
                                        secondaryOutfitShadows,
                                        secondaryOutfitDarker,
                                        secondaryOutfitHighlights,
                                        secondaryOutfitOutlines,
                                        secondaryOutfitTextures,
                                        secondaryOutfitStill);
            // The multiply layer and its blend effect follow the sprite: both are enabled when it
            // loaded and both are disabled when it is null. Unlike the layers handled by
            // ChangeOutfitFemaleNew, this sprite is assigned even when null.
            PrimaryMultiplyTextureImageFemale.sprite = primaryOutfitMultiplyTexture;
            PrimaryMultiplyTextureImageFemale.enabled = primaryOutfitMultiplyTexture != null;
            PrimaryMultiplyTextureImageFemale.GetComponent<BlendModeEffect>().enabled = primaryOutfitMultiplyTexture != null;

        }

        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            // Mirrors the female branch, but every sprite comes from the outfits bundle by asset
            // name, and there is no multiply-texture layer.
            _dualColorView = true;
            MaleLayers.gameObject.SetActive(true);
            FemaleLayers.gameObject.SetActive(false);

            Debug.Log("Retrieving skin: " + outfitToLoad.OutfitSkin);
            // AssetBundle.LoadAsset returns null when the bundle holds no Sprite by that name, and
            // ChangeOutfitMaleNew then hides the matching layer.
            Sprite primaryOutfitSkin = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitSkin);

            Debug.Log("Retrieving main: " + outfitToLoad.OutfitMain);
            Sprite primaryOutfitMain = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitMain);
            Debug.Log("Primary main null? " + (primaryOutfitMain == null));
            Sprite primaryOutfitShadows = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitShadows);
            Sprite primaryOutfitDarker = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitDarker);
            Sprite primaryOutfitHighlights = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitHighlights);
            Sprite primaryOutfitOutlines = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitOutlines);
            Sprite primaryOutfitTextures = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitTextures);
            Sprite primaryOutfitStill = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.OutfitStill);

            Sprite secondaryOutfitSkin = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitSkin);
            Sprite secondaryOutfitMain = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitMain);
            Sprite secondaryOutfitShadows = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitShadows);
            Sprite secondaryOutfitDarker = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitDarker);
            Sprite secondaryOutfitHighlights = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitHighlights);
            Sprite secondaryOutfitOutlines = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitOutlines);
            Sprite secondaryOutfitTextures = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitTextures);
            Sprite secondaryOutfitStill = _outfitsAssetBundle.LoadAsset<Sprite>(outfitToLoad.SecondaryOutfitStill);

            if (secondaryOutfitMain == null)
            {
                DualColorView = false;
            }

            ChangeOutfitMaleNew(primaryOutfitSkin,
                                        primaryOutfitMain,
                                        primaryOutfitShadows,
                                        primaryOutfitDarker,
                                        primaryOutfitHighlights,
                                        primaryOutfitOutlines,
                                        primaryOutfitTextures,
                                        primaryOutfitStill,
                                        secondaryOutfitSkin,
                                        secondaryOutfitMain,
                                        secondaryOutfitShadows,
                                        secondaryOutfitDarker,
                                        secondaryOutfitHighlights,
                                        secondaryOutfitOutlines,
                                        secondaryOutfitTextures,
                                        secondaryOutfitStill);

        }

        base.LoadFeature(pFeature);
    }

		/// <summary>
		/// Stores the order type, restores the default female primary order, then applies the moves
		/// for types 2, 3 and 4; any other value keeps the default order. In a Unity UI canvas
		/// later siblings draw on top, so these moves change which layer covers which. Only the
		/// female primary layers are moved.
		/// </summary>
		public void ReorderOutfitObjects(int orderType)
		{
        _currentOutfitOrder = orderType;
        // Resetting first makes each call independent of the one before. Without it, moves from an
        // earlier order type would stack with the new ones.
        ResetSiblingIndex();

        switch (orderType)
        {
            // Example, when the nine layers are the only children of their parent: moving still
            // from index 8 to 1 gives skin, still, main, shadows, darker, highlights, outlines,
            // textures, multiply texture. Still then draws above skin and below every other layer.
            case 2:
                PrimaryStillImageFemale.transform.SetSiblingIndex(1);
                break;
            // Multiply texture is sent to index 8 first. Moving still to 1 then shifts main
            // through textures up by one and leaves multiply texture last when these nine are the
            // only siblings.
            case 3:
                PrimaryMultiplyTextureImageFemale.transform.SetSiblingIndex(8);
                PrimaryStillImageFemale.transform.SetSiblingIndex(1);
                break;
            case 4:
                // Places multiply texture at index 7, the same index that ResetSiblingIndex
                // assigns it.
                PrimaryMultiplyTextureImageFemale.transform.SetSiblingIndex(7);
                break;
        }
    }

    /// <summary>
    /// Used on very tall screens. Both rows get spacing 30 and left and right padding of minus 20,
    /// which lets the first and last buttons reach past the row's edges. Exit resets only the
    /// spacing of _layoutOne and _layoutTwo and never this padding.
    /// </summary>
    public override void FixButtonsForSuperTall()
    {
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 30;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 30;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    /// <summary>
    /// Index 0 draws first, so by default skin sits at the back and still at the front. The calls
    /// run in rising index order, so placing one layer never moves a layer already placed, even
    /// when other siblings share the parent.
    /// </summary>
    private void ResetSiblingIndex()
    {
        PrimarySkinImageFemale.transform.SetSiblingIndex(0);
        PrimaryMainImageFemale.transform.SetSiblingIndex(1);
        PrimaryShadowsImageFemale.transform.SetSiblingIndex(2);
        PrimaryDarkerImageFemale.transform.SetSiblingIndex(3);
        PrimaryHighlightsImageFemale.transform.SetSiblingIndex(4);
        PrimaryOutlinesImageFemale.transform.SetSiblingIndex(5);
        PrimaryTexturesImageFemale.transform.SetSiblingIndex(6);
        PrimaryMultiplyTextureImageFemale.transform.SetSiblingIndex(7);
        PrimaryStillImageFemale.transform.SetSiblingIndex(8);
    }

    /// <summary>
    /// A single-stack variant. Unlike ChangeOutfitFemaleNew, it assigns every sprite, null
    /// included, and handles the multiply-texture layer as well. Skin, textures and multiply
    /// texture switch their BlendModeEffect together with the image, and no secondary layer is
    /// touched.
    /// </summary>
    public void ChangeOutfitFemaleOld(
        Sprite pSkin,
        Sprite pMain,
        Sprite pShadows,
        Sprite pDarker,
        Sprite pHighlights,
        Sprite pOutlines,
        Sprite pTextures,
        Sprite pMultiplyTexture,
        Sprite pStill )
    {
        PrimarySkinImageFemale.sprite = pSkin;
        PrimaryMainImageFemale.sprite = pMain;
        PrimaryShadowsImageFemale.sprite = pShadows;
        PrimaryDarkerImageFemale.sprite = pDarker;
        PrimaryHighlightsImageFemale.sprite = pHighlights;
        PrimaryOutlinesImageFemale.sprite = pOutlines;
        PrimaryTexturesImageFemale.sprite = pTextures;
        PrimaryMultiplyTextureImageFemale.sprite = pMultiplyTexture;
        PrimaryStillImageFemale.sprite = pStill;

        if (pSkin == null)
        {
            PrimarySkinImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
            PrimarySkinImageFemale.enabled = false;
        }
        else
        {
            PrimarySkinImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
            PrimarySkinImageFemale.enabled = true;
        }

        if (pMain == null)
        {
            PrimaryMainImageFemale.enabled = false;
        }
        else
        {
            PrimaryMainImageFemale.enabled = true;
        }

        if (pShadows == null)
        {
            PrimaryShadowsImageFemale.enabled = false;
        }
        else
        {
            PrimaryShadowsImageFemale.enabled = true;
        }

        if (pDarker == null)
        {
            PrimaryDarkerImageFemale.enabled = false;
        }
        else
        {
            PrimaryDarkerImageFemale.enabled = true;
        }

        if (pHighlights == null)
        {
            PrimaryHighlightsImageFemale.enabled = false;
        }
        else
        {
            PrimaryHighlightsImageFemale.enabled = true;
        }

        if (pOutlines == null)
        {
            PrimaryOutlinesImageFemale.enabled = false;
        }
        else
        {
            PrimaryOutlinesImageFemale.enabled = true;
        }

        if (pTextures == null)
        {
            PrimaryTexturesImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
            PrimaryTexturesImageFemale.enabled = false;
        }
        else
        {
            PrimaryTexturesImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
            PrimaryTexturesImageFemale.enabled = true;
        }

        if (pMultiplyTexture == null)
        {
            PrimaryMultiplyTextureImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = false;
            PrimaryMultiplyTextureImageFemale.enabled = false;
        }
        else
        {
            PrimaryMultiplyTextureImageFemale.gameObject.GetComponent<BlendModeEffect>().enabled = true;
            PrimaryMultiplyTextureImageFemale.enabled = true;
        }

        if (pStill == null)
        {
            PrimaryStillImageFemale.enabled = false;
        }
        else
        {
            PrimaryStillImageFemale.enabled = true;
        }

				Debug.Log("Finished loading outfit. Outfit in current doll: " + DollCreatorManager.Instance.CurrentDoll.Outfit);
				Debug.Log("Finished loading outfit. Sweater in current doll: " + DollCreatorManager.Instance.CurrentDoll.Sweater);
    }

    /// <summary>
    /// Each layer follows one rule: a non-null sprite is assigned and its image enabled, while a
    /// null sprite disables the image and leaves the previous sprite attached. Skin and textures
    /// also switch their BlendModeEffect, so GetComponent must find one on those objects, or
    /// setting enabled throws NullReferenceException. The multiply-texture layers are not handled
    /// here.
    /// </summary>
    public void ChangeOutfitFemaleNew(
                                        Sprite pPrimarySkin,
                                        Sprite pPrimaryMain,
                                        Sprite pPrimaryShadows,
                                        Sprite pPrimaryDarker,
                                        Sprite pPrimaryHighlights,
                                        Sprite pPrimaryOutlines,
                                        Sprite pPrimaryTextures,
                                        Sprite pPrimaryStill,

                                        Sprite pSecondarySkin,
                                        Sprite pSecondaryMain,
                                        Sprite pSecondaryShadows,
                                        Sprite pSecondaryDarker,
                                        Sprite pSecondaryHighlights,
                                        Sprite pSecondaryOutlines,
                                        Sprite pSecondaryTextures,
                                        Sprite pSecondaryStill )
    {
				Debug.Log("Changing outfit");
        if (pPrimarySkin != null)
        {
						Debug.Log("Primary skin different from null!");
            // For example, loading an outfit whose skin path resolves to nothing hides this image,
            // but the earlier outfit's skin sprite is still assigned to it.
            _primarySkinImageFemale.sprite = pPrimarySkin;
            _primarySkinImageFemale.enabled = true;
            _primarySkinImageFemale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
						Debug.Log("Primary skin is null!");
            _primarySkinImageFemale.enabled = false;
            _primarySkinImageFemale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pPrimaryMain != null)
        {
						Debug.Log("Primary Main different from null!");
            _primaryMainImageFemale.sprite = pPrimaryMain;
            _primaryMainImageFemale.enabled = true;
        }
        else
        {
						Debug.Log("Primary Main is null!");
            _primaryMainImageFemale.enabled = false;
        }

        if (pPrimaryShadows != null)
        {
            _primaryShadowsImageFemale.sprite = pPrimaryShadows;
            _primaryShadowsImageFemale.enabled = true;
        }
        else
        {
            _primaryShadowsImageFemale.enabled = false;
        }

        if (pPrimaryDarker != null)
        {
            _primaryDarkerImageFemale.sprite = pPrimaryDarker;
            _primaryDarkerImageFemale.enabled = true;
        }
        else
        {
            _primaryDarkerImageFemale.enabled = false;
        }

        if (pPrimaryHighlights != null)
        {
            _primaryHighlightsImageFemale.sprite = pPrimaryHighlights;
            _primaryHighlightsImageFemale.enabled = true;
        }
        else
        {
            _primaryHighlightsImageFemale.enabled = false;
        }

        if (pPrimaryOutlines != null)
        {
            _primaryOutlinesImageFemale.sprite = pPrimaryOutlines;
            _primaryOutlinesImageFemale.enabled = true;
        }
        else
        {
            _primaryOutlinesImageFemale.enabled = false;
        }

        if (pPrimaryTextures != null)
        {
            _primaryTexturesImageFemale.sprite = pPrimaryTextures;
            _primaryTexturesImageFemale.enabled = true;
            _primaryTexturesImageFemale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _primaryTexturesImageFemale.enabled = false;
            _primaryTexturesImageFemale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pPrimaryStill != null)
        {
            _primaryStillImageFemale.sprite = pPrimaryStill;
            _primaryStillImageFemale.enabled = true;
        }
        else
        {
            _primaryStillImageFemale.enabled = false;
        }

        //Secondary object changes

        if (pSecondarySkin != null)
        {
            // The secondary layers follow the same rule whether or not DualColorView is true. An
            // outfit with no secondary main sprite can still show secondary skin, texture or other
            // layers whose sprites exist.
            _secondarySkinImageFemale.sprite = pSecondarySkin;
            _secondarySkinImageFemale.enabled = true;
            _secondarySkinImageFemale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _secondarySkinImageFemale.enabled = false;
            _secondarySkinImageFemale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pSecondaryMain != null)
        {
            _secondaryMainImageFemale.sprite = pSecondaryMain;
            _secondaryMainImageFemale.enabled = true;
        }
        else
        {
            _secondaryMainImageFemale.enabled = false;
        }

        if (pSecondaryShadows != null)
        {
            _secondaryShadowsImageFemale.sprite = pSecondaryShadows;
            _secondaryShadowsImageFemale.enabled = true;
        }
        else
        {
            _secondaryShadowsImageFemale.enabled = false;
        }

        if (pSecondaryDarker != null)
        {
            _secondaryDarkerImageFemale.sprite = pSecondaryDarker;
            _secondaryDarkerImageFemale.enabled = true;
        }
        else
        {
            _secondaryDarkerImageFemale.enabled = false;
        }

        if (pSecondaryHighlights != null)
        {
            _secondaryHighlightsImageFemale.sprite = pSecondaryHighlights;
            _secondaryHighlightsImageFemale.enabled = true;
        }
        else
        {
            _secondaryHighlightsImageFemale.enabled = false;
        }

        if (pSecondaryOutlines != null)
        {
            _secondaryOutlinesImageFemale.sprite = pSecondaryOutlines;
            _secondaryOutlinesImageFemale.enabled = true;
        }
        else
        {
            _secondaryOutlinesImageFemale.enabled = false;
        }

        if (pSecondaryTextures != null)
        {
            _secondaryTexturesImageFemale.sprite = pSecondaryTextures;
            _secondaryTexturesImageFemale.enabled = true;
            _secondaryTexturesImageFemale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _secondaryTexturesImageFemale.enabled = false;
            _secondaryTexturesImageFemale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pSecondaryStill != null)
        {
            _secondaryStillImageFemale.sprite = pSecondaryStill;
            _secondaryStillImageFemale.enabled = true;
        }
        else
        {
            _secondaryStillImageFemale.enabled = false;
        }
    }

    /// <summary>
    /// Male counterpart of ChangeOutfitFemaleNew, with the same rule that a null sprite hides its
    /// layer. It writes only the male fields, and the male set has no multiply-texture layer.
    /// </summary>
    public void ChangeOutfitMaleNew(
                                        Sprite pPrimarySkin,
                                        Sprite pPrimaryMain,
                                        Sprite pPrimaryShadows,
                                        Sprite pPrimaryDarker,
                                        Sprite pPrimaryHighlights,
                                        Sprite pPrimaryOutlines,
                                        Sprite pPrimaryTextures,
                                        Sprite pPrimaryStill,

                                        Sprite pSecondarySkin,
                                        Sprite pSecondaryMain,
                                        Sprite pSecondaryShadows,
                                        Sprite pSecondaryDarker,
                                        Sprite pSecondaryHighlights,
                                        Sprite pSecondaryOutlines,
                                        Sprite pSecondaryTextures,
                                        Sprite pSecondaryStill)
    {
				Debug.Log("Changing outfit");
        if (pPrimarySkin != null)
        {
						Debug.Log("Primary skin different from null!");
            _primarySkinImageMale.sprite = pPrimarySkin;
            _primarySkinImageMale.enabled = true;
            _primarySkinImageMale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
						Debug.Log("Primary skin is null!");
            _primarySkinImageMale.enabled = false;
            _primarySkinImageMale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pPrimaryMain != null)
        {
						Debug.Log("Primary Main different from null!");
            _primaryMainImageMale.sprite = pPrimaryMain;
            _primaryMainImageMale.enabled = true;
        }
        else
        {
						Debug.Log("Primary Main is null!");
            _primaryMainImageMale.enabled = false;
        }

        if (pPrimaryShadows != null)
        {
            _primaryShadowsImageMale.sprite = pPrimaryShadows;
            _primaryShadowsImageMale.enabled = true;
        }
        else
        {
            _primaryShadowsImageMale.enabled = false;
        }

        if (pPrimaryDarker != null)
        {
            _primaryDarkerImageMale.sprite = pPrimaryDarker;
            _primaryDarkerImageMale.enabled = true;
        }
        else
        {
            _primaryDarkerImageMale.enabled = false;
        }

        if (pPrimaryHighlights != null)
        {
            _primaryHighlightsImageMale.sprite = pPrimaryHighlights;
            _primaryHighlightsImageMale.enabled = true;
        }
        else
        {
            _primaryHighlightsImageMale.enabled = false;
        }

        if (pPrimaryOutlines != null)
        {
            _primaryOutlinesImageMale.sprite = pPrimaryOutlines;
            _primaryOutlinesImageMale.enabled = true;
        }
        else
        {
            _primaryOutlinesImageMale.enabled = false;
        }

        if (pPrimaryTextures != null)
        {
            _primaryTexturesImageMale.sprite = pPrimaryTextures;
            _primaryTexturesImageMale.enabled = true;
            _primaryTexturesImageMale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _primaryTexturesImageMale.enabled = false;
            _primaryTexturesImageMale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pPrimaryStill != null)
        {
            _primaryStillImageMale.sprite = pPrimaryStill;
            _primaryStillImageMale.enabled = true;
        }
        else
        {
            _primaryStillImageMale.enabled = false;
        }

        //Secondary object changes

        if (pSecondarySkin != null)
        {
            _secondarySkinImageMale.sprite = pSecondarySkin;
            _secondarySkinImageMale.enabled = true;
            _secondarySkinImageMale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _secondarySkinImageMale.enabled = false;
            _secondarySkinImageMale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pSecondaryMain != null)
        {
            _secondaryMainImageMale.sprite = pSecondaryMain;
            _secondaryMainImageMale.enabled = true;
        }
        else
        {
            _secondaryMainImageMale.enabled = false;
        }

        if (pSecondaryShadows != null)
        {
            _secondaryShadowsImageMale.sprite = pSecondaryShadows;
            _secondaryShadowsImageMale.enabled = true;
        }
        else
        {
            _secondaryShadowsImageMale.enabled = false;
        }

        if (pSecondaryDarker != null)
        {
            _secondaryDarkerImageMale.sprite = pSecondaryDarker;
            _secondaryDarkerImageMale.enabled = true;
        }
        else
        {
            _secondaryDarkerImageMale.enabled = false;
        }

        if (pSecondaryHighlights != null)
        {
            _secondaryHighlightsImageMale.sprite = pSecondaryHighlights;
            _secondaryHighlightsImageMale.enabled = true;
        }
        else
        {
            _secondaryHighlightsImageMale.enabled = false;
        }

        if (pSecondaryOutlines != null)
        {
            _secondaryOutlinesImageMale.sprite = pSecondaryOutlines;
            _secondaryOutlinesImageMale.enabled = true;
        }
        else
        {
            _secondaryOutlinesImageMale.enabled = false;
        }

        if (pSecondaryTextures != null)
        {
            _secondaryTexturesImageMale.sprite = pSecondaryTextures;
            _secondaryTexturesImageMale.enabled = true;
            _secondaryTexturesImageMale.GetComponent<BlendModeEffect>().enabled = true;
        }
        else
        {
            _secondaryTexturesImageMale.enabled = false;
            _secondaryTexturesImageMale.GetComponent<BlendModeEffect>().enabled = false;
        }

        if (pSecondaryStill != null)
        {
            _secondaryStillImageMale.sprite = pSecondaryStill;
            _secondaryStillImageMale.enabled = true;
        }
        else
        {
            _secondaryStillImageMale.enabled = false;
        }
    }

    /// <summary>
    /// Casts the feature and records it as the doll's OutfitColor, so a non-color feature throws
    /// InvalidCastException at the cast. It then tints only the female primary main, shadows,
    /// darker, highlights and outlines layers, with darker taking BackBlurDarker. Skin, textures,
    /// multiply texture and still keep their colors.
    /// </summary>
    public virtual void ChangeOutfitColor(DollFeatureScriptableObject pDollOutfitColor)
    {
        OutfitColorScriptableObject outfitColorToLoad = (OutfitColorScriptableObject)pDollOutfitColor;

        Manager.CurrentDoll.OutfitColor = outfitColorToLoad;

        Debug.Log("Loading outfit color: " + outfitColorToLoad);

        PrimaryMainImageFemale.color = outfitColorToLoad.Main;
        PrimaryShadowsImageFemale.color = outfitColorToLoad.Shadows;
        PrimaryDarkerImageFemale.color = outfitColorToLoad.BackBlurDarker;
        PrimaryHighlightsImageFemale.color = outfitColorToLoad.Highlights;
        PrimaryOutlinesImageFemale.color = outfitColorToLoad.Outlines;

    }

    /// <summary>
    /// Records the color the same way as ChangeOutfitColor but tints the male and female primary
    /// stacks. Whichever set LoadFeature activates next already carries the tint, because
    /// LoadFeature never changes colors.
    /// </summary>
    public virtual void ChangeOutfitColorPrimary(DollFeatureScriptableObject pDollOutfitColor)
    {
        OutfitColorScriptableObject outfitColorToLoad = (OutfitColorScriptableObject)pDollOutfitColor;

        Manager.CurrentDoll.OutfitColor = outfitColorToLoad;

        Debug.Log("Loading outfit color: " + outfitColorToLoad);

        PrimaryMainImageMale.color = outfitColorToLoad.Main;
        PrimaryShadowsImageMale.color = outfitColorToLoad.Shadows;
        PrimaryDarkerImageMale.color = outfitColorToLoad.BackBlurDarker;
        PrimaryHighlightsImageMale.color = outfitColorToLoad.Highlights;
        PrimaryOutlinesImageMale.color = outfitColorToLoad.Outlines;

        //Also change the female
        PrimaryMainImageFemale.color = outfitColorToLoad.Main;
        PrimaryShadowsImageFemale.color = outfitColorToLoad.Shadows;
        PrimaryDarkerImageFemale.color = outfitColorToLoad.BackBlurDarker;
        PrimaryHighlightsImageFemale.color = outfitColorToLoad.Highlights;
        PrimaryOutlinesImageFemale.color = outfitColorToLoad.Outlines;
    }

    /// <summary>
    /// Records the color as SecondaryOutfitColor, kept apart from OutfitColor, and tints the five
    /// secondary layers of both genders. It applies even while DualColorView is false.
    /// </summary>
    public virtual void ChangeOutfitColorSecondary(DollFeatureScriptableObject pDollOutfitColor)
    {
        OutfitColorScriptableObject outfitColorToLoad = (OutfitColorScriptableObject)pDollOutfitColor;

        Manager.CurrentDoll.SecondaryOutfitColor = outfitColorToLoad;

        Debug.Log("Loading outfit color: " + outfitColorToLoad);

        SecondaryMainImageMale.color = outfitColorToLoad.Main;
        SecondaryShadowsImageMale.color = outfitColorToLoad.Shadows;
        SecondaryDarkerImageMale.color = outfitColorToLoad.BackBlurDarker;
        SecondaryHighlightsImageMale.color = outfitColorToLoad.Highlights;
        SecondaryOutlinesImageMale.color = outfitColorToLoad.Outlines;

        //Also change the female
        SecondaryMainImageFemale.color = outfitColorToLoad.Main;
        SecondaryShadowsImageFemale.color = outfitColorToLoad.Shadows;
        SecondaryDarkerImageFemale.color = outfitColorToLoad.BackBlurDarker;
        SecondaryHighlightsImageFemale.color = outfitColorToLoad.Highlights;
        SecondaryOutlinesImageFemale.color = outfitColorToLoad.Outlines;
    }


    /// <summary>
    /// Restores spacing 55 on both layouts before the base exit. Initialize and AddButtons set it
    /// back to 120 the next time they run.
    /// </summary>
    public override void Exit()
    {
        _layoutOne.spacing = 55;
        _layoutTwo.spacing = 55;

        base.Exit();
    }
}
