using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Script to handle the beards panel.
/// </summary>
public class DollBeardsPanel : DollEditPanel {
    #region Beard layers

    /// <summary>
    ///     Parent GameObject of all beard layers. Since this panel is handling beards, it is not necessary to store an array
    ///     of
    ///     them.
    /// </summary>
    [SerializeField]
    private GameObject _beardLayers;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> skin layer. This variable is used to created a texture copy
    ///     in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _skinImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> blur layer. This variable is used to created a texture copy
    ///     in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _blurImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> main layer. This variable is used to created a texture copy
    ///     in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _mainImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> shadow layer. This variable is used to created a texture copy
    ///     in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _shadowsImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" />  darker layer. This variable is used to created a texture copy
    ///     in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _darkerImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> highlights layer. This variable is used to created a texture
    ///     copy in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _highlightsImage;

    /// <summary>
    ///     Image component to modify <see cref="_beardLayers" /> outlines layer. This variable is used to created a texture
    ///     copy in order to modify the variable and return it to the <see cref="Manager" />.CurrentDoll.
    /// </summary>
    [SerializeField]
    private Image _outlinesImage;

    #endregion Beard layers

    #region Resources Configuration

    /// <summary>
    ///     Variable that stores the folder path for <see cref="DollFeatureScriptableObject" /> objects. This is being used to
    ///     load all resources from the specified path.
    /// </summary>
    [SerializeField] private const string RESOURCES_FOLDER_PATH = "Beards";

    [SerializeField] private const string COLOR_RESOURCES_FOLDER_PATH = "HairstylesColors";

    /// <summary>
    ///     Color button icon
    /// </summary>
    [SerializeField] private Sprite _colorButtonIcon;

    /// <summary>
    ///     Variable that stores the default object for this <see cref="DollFeatureManager" />, this variable is nessesary in
    ///     the case that something goes wrong when trying to load non premium or default <see cref="DollFeatureScriptableObject" />
    /// </summary>
    [SerializeField] private BeardScriptableObject _defaultBeard;

    /// <summary>
    ///     Variable that stores the default object for this <see cref="DollFeatureManager" />, this variable is nessesary in
    ///     the case that something goes wrong when trying to load non premium or default <see cref="DollFeatureScriptableObject" />
    /// </summary>
    [SerializeField] private HairstyleColorScriptableObject _defaultBeardColor;

    private AssetBundle _beardsAssetBundle;

    #region Properties

    /// <summary>
    ///     List where all beard assets are stored, that need to be shown in the panel. This list is being used when adding the
    ///     buttons.
    /// </summary>
    private BeardScriptableObject[] _beardList;

    private HairstyleColorScriptableObject[] _beardColorsList;

    /// <summary>
    ///     Property to set or get the field <see cref="_beardList" />.
    /// </summary>
    public BeardScriptableObject[] BeardList {
        get => _beardList;
        set => _beardList = value;
    }

    public HairstyleColorScriptableObject[] BeardColorsList {
        get => _beardColorsList;
        set => _beardColorsList = value;
    }

    /// <summary>
    ///     Property to set or get the field <see cref="_colorButtonIcon" />.
    /// </summary>
    public Sprite ColorButtonIcon {
        get => _colorButtonIcon;
        set => _colorButtonIcon = value;
    }

    #endregion Properties

    #endregion Resources Configuration

    #region Override

    /// <summary>
    ///     Loads the <see cref="BeardList" /> from <see cref="RESOURCES_FOLDER_PATH" /> and the
    ///     <see cref="BeardColorsList" /> from <see cref="COLOR_RESOURCES_FOLDER_PATH" /> on the beginning.
    /// </summary>
    public override void Awake() {
        // Every beard asset under the Beards resources folder is loaded once, and its strings are
        // prepared before any panel code reads them.
        BeardList = Resources.LoadAll<BeardScriptableObject>(RESOURCES_FOLDER_PATH);

        for (var i = 0; i < BeardList.Length; i++) {
            BeardList[i].SetObjectsStrings();
        }

        BeardColorsList = Resources.LoadAll<HairstyleColorScriptableObject>(COLOR_RESOURCES_FOLDER_PATH);
        // The lists are filled before the base Awake runs, so base code that runs during Awake can
        // already use them.
        base.Awake();
    }

    private void Start() {
        // The layer parent is hidden for Gender.Female and shown for Gender.Male. For any other
        // gender, its active state is left as set in the scene.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female) {
            _beardLayers.SetActive(false);
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male) {
            _beardLayers.SetActive(true);
        }
    }

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.Initialize" />
    /// </summary>
    public override void Initialize() {
        //Set current Beard object from database
        _currentSelectedDollFeature = Manager.CurrentDoll.Beard;

        // Both rows use 160 spacing while this panel is open; Exit returns them to 55.
        _scrolling.DoCheck = true;
        _layoutOne.spacing = 160f;
        _layoutTwo.spacing = 160f;

        base.Initialize();
    }

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.FixButtonsForSuperTall" />
    /// </summary>
    public override void FixButtonsForSuperTall() {
        // On very tall screens, the buttons are packed tighter. The negative padding lets the
        // first and last buttons reach past the row edges.
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.SetCurrentSelectedDollFeature" />
    /// </summary>
    public override void SetCurrentSelectedDollFeature() {
        // The selection is re-read from the doll so that it matches a beard loaded from elsewhere.
        _currentSelectedDollFeature = Manager.CurrentDoll.Beard;

        base.SetCurrentSelectedDollFeature();
    }

    /// <summary>
    ///     <para>Method where buttons are instantiated and added as children to their respective LayoutGroup</para>
    /// </summary>
    public override void AddButtons() {
        var count = 0;
        var isLayoutOne = true;

        // Spacing is set again here because Exit of this or another panel may have changed the
        // shared layouts.
        _layoutOne.spacing = 160f;
        _layoutTwo.spacing = 160f;

        var buttonsAdded = 0;
        for (var i = 0; i < BeardList.Length; i++) {
            var matchesGender = false;
            switch (DollCreatorManager.Instance.CurrentDoll.DollGender) {
                // A beard is listed only when its flag matches the doll's gender: the female flag
                // for Gender.Female and the male flag for Gender.Male. For any other gender value,
                // every beard is skipped and no buttons are added.
                case Doll.Gender.Female when BeardList[i].FemaleObject:
                case Doll.Gender.Male when BeardList[i].MaleObject:
                    matchesGender = true;
                    break;
            }

            if (!matchesGender) {
                continue;
            }

            var panelButtonObject = Instantiate(_buttonPrefab);
            _panelButtonObjects.Add(panelButtonObject);

            if (isLayoutOne) {
                panelButtonObject.transform.SetParent(_viewportContentTransformOne, false);
                // Only buttons placed in the first row are counted here; the base panel reads this
                // count.
                _buttonsOnTop++;
            }
            else {
                panelButtonObject.transform.SetParent(_viewportContentTransformTwo, false);
            }

            var panelButtonBox = panelButtonObject.GetComponent<DollButtonBox>();
            // Initialize runs before Button and ButtonImage are read from the box.
            panelButtonBox.Initialize(DollButtonBox.ShadowType.six);
            var buttonObject = panelButtonBox.Button;
            var buttonImage = panelButtonBox.ButtonImage;

            //Set button image
            buttonImage.sprite = _beardsAssetBundle.LoadAsset<Sprite>(BeardList[i].BeardIcon);
            // The native size is applied first, and preserveAspect then keeps the icon's
            // proportions when the layout resizes it.
            buttonImage.SetNativeSize();
            buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            buttonImage.preserveAspect = true; //This preserves the aspect ratio of the layer image

            //Add listener to clicked button
            var buttonScript = buttonObject.GetComponent<DollEditButton>();
            buttonScript.DollEditFeature = BeardList[i];

            // Premium beards stay selectable for premium users. For other users, the click opens
            // the premium screen instead and the premium icon is shown on the button.
            if (BeardList[i].IsPremium) {
                if (DollifyManager.Instance.Premium) {
                    // The listener reads DollEditFeature from the button at click time rather than
                    // capturing the loop variable i.
                    buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                }
                else {
                    panelButtonBox.EnablePremiumIcon();
                    buttonScript.onClick.AddListener(delegate { OpenPremiumScreen(); });
                }
            }
            else {
                buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
            }


            count++;
            // Buttons fill one row a screen at a time and then switch rows. With _itemsPerScreen
            // at 4, buttons 1 to 4 go to row one, 5 to 8 to row two, and 9 to 12 back to row one.
            if (count != _itemsPerScreen) {
                continue;
            }

            count = 0;
            if (isLayoutOne) {
                isLayoutOne = false;
            }
            else {
                isLayoutOne = true;
            }

            buttonsAdded++;
        }

        base.AddButtons();
    }

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.DoTask(DollFeatureScriptableObject)" />
    /// </summary>
    public override void DoTask(DollFeatureScriptableObject pBeardObject) {
        //Update current beard
        Manager.CurrentDoll.Beard = (BeardScriptableObject) pBeardObject;
        base.DoTask(pBeardObject);
    }

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.GetFeatureFromID(string)" />
    /// </summary>
    /// <returns>BeardScriptableObject by true. DollFeatureScriptableObject in other case.</returns>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID) {
        BeardScriptableObject beardScriptableObject = null;
        // Beards are looked up by ID only for male dolls, and the result stays null if no entry
        // matches. For any other gender, this panel's GameObject is hidden and the default beard
        // is returned.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male) {
            for (var i = 0; i < BeardList.Length; i++) {
                if (BeardList[i].ScriptableID.Equals(pScriptableID)) {
                    beardScriptableObject = BeardList[i];
                    i = BeardList.Length; //To exit loop
                }
            }
        }
        else {
            this.gameObject.SetActive(false);
            beardScriptableObject = _defaultBeard;
        }

        return beardScriptableObject;
    }

    public HairstyleColorScriptableObject GetBeardColorFromID(string pBeardColorID) {
        Debug.Log("Received ID: " + pBeardColorID);
        HairstyleColorScriptableObject beardColorScriptableObject = null;
        Debug.Log("Beard color list length: " + BeardColorsList.Length);
        // This follows the same rule as GetFeatureFromID. Male dolls look up the ID and get null
        // if it is not found; other genders get the default colour.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male) {
            for (var i = 0; i < BeardColorsList.Length; i++) {
                Debug.Log("Beard color " + i + ": " + BeardColorsList[i].ScriptableID);
                if (BeardColorsList[i].ScriptableID.Equals(pBeardColorID)) {
                    beardColorScriptableObject = BeardColorsList[i];
                    i = BeardColorsList.Length; //To exit loop
                    break;
                }
            }
        }
        else {
            beardColorScriptableObject = _defaultBeardColor;
        }

        Debug.Log("Returning beard color: " + beardColorScriptableObject);

        return beardColorScriptableObject;
    }

    /// <summary>
    ///     Method used to set the dolls current selected features.
    ///     Method get <see cref="Sprite" /> from the respective <see cref="AssetBundle" />, cast them to
    ///     <see cref="BeardScriptableObject" /> and <see cref="ChangeBeard(Sprite, Sprite, Sprite, Sprite, Sprite, Sprite, Sprite)" />
    ///     with those.
    /// </summary>
    /// <param name="pFeature">DollFeatureScriptableObject that needs to be loaded</param>
    public override void LoadFeature(DollFeatureScriptableObject pFeature) {
        // Load current assetBundle
        if (_beardsAssetBundle == null) {
            // The bundle is fetched once and kept for later loads and for the button icons in
            // AddButtons.
            _beardsAssetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Beards);
        }

        Sprite skin;
        Sprite blur;
        Sprite main;
        Sprite shadow;
        Sprite darker;
        Sprite highlights;
        Sprite outlines;

        var beardScriptable = (BeardScriptableObject) pFeature;

        // Only male dolls get layer sprites from the bundle. Every other gender goes through the
        // Resources branch instead.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male) {
            skin = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardSkin);
            blur = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardBlur);
            main = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardMain);
            shadow = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardShadows);
            darker = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardDarker);
            highlights = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardHighlights);
            outlines = _beardsAssetBundle.LoadAsset<Sprite>(beardScriptable.BeardOutlines);
        }
        else {
            skin = Resources.Load<Sprite>("");
            blur = Resources.Load<Sprite>("");
            main = Resources.Load<Sprite>("");
            shadow = Resources.Load<Sprite>("");
            darker = Resources.Load<Sprite>("");
            highlights = Resources.Load<Sprite>("");
            outlines = Resources.Load<Sprite>("");
        }

        //Save current beard in Manager
        Manager.CurrentDoll.Beard = beardScriptable;

        //Change beard
        ChangeBeard(skin, blur, main, shadow, darker, highlights, outlines);
        base.LoadFeature(pFeature);
    }

    #endregion Override

    #region Change Features

    /// <summary>
    ///     Method to change the dolls beard style based on the assets sprites.
    /// </summary>
    /// <param name="pSkin">Skin sprite to apply</param>
    /// <param name="pBlur">Blur sprite to apply</param>
    /// <param name="pMain">Main sprite to apply</param>
    /// <param name="pShadows">Shadows sprite to apply</param>
    /// <param name="pDarker">Darker sprite to apply</param>
    /// <param name="pHighlights">Highlights sprite to apply</param>
    /// <param name="pOutlines">Outlines sprite to apply</param>
    private void ChangeBeard(Sprite pSkin, Sprite pBlur, Sprite pMain, Sprite pShadows, Sprite pDarker,
        Sprite pHighlights, Sprite pOutlines) {
        // Each layer is shown only when it has a sprite. A null sprite disables that Image, so a
        // beard with fewer layers leaves no stale layer from the previous beard.
        if (pSkin != null) {
            _skinImage.sprite = pSkin;
            // The skin layer's blend effect is switched together with its Image so the effect
            // never runs on a hidden layer.
            _skinImage.GetComponent<BlendModes.BlendModeEffect>().enabled = true;
            _skinImage.enabled = true;
        }
        else {
            _skinImage.GetComponent<BlendModes.BlendModeEffect>().enabled = false;
            _skinImage.enabled = false;
        }

        if (pBlur != null) {
            _blurImage.sprite = pBlur;
            _blurImage.enabled = true;
        }
        else {
            _blurImage.enabled = false;
        }

        if (pMain != null) {
            _mainImage.sprite = pMain;
            _mainImage.enabled = true;
        }
        else {
            _mainImage.enabled = false;
        }

        if (pShadows != null) {
            _shadowsImage.sprite = pShadows;
            _shadowsImage.enabled = true;
        }
        else {
            _shadowsImage.enabled = false;
        }

        if (pDarker != null) {
            _darkerImage.sprite = pDarker;
            _darkerImage.enabled = true;
        }
        else {
            _darkerImage.enabled = false;
        }

        if (pHighlights != null) {
            _highlightsImage.sprite = pHighlights;
            _highlightsImage.enabled = true;
        }
        else {
            _highlightsImage.enabled = false;
        }

        if (pOutlines != null) {
            _outlinesImage.sprite = pOutlines;
            _outlinesImage.enabled = true;
        }
        else {
            _outlinesImage.enabled = false;
        }
    }


    public void ChangeBeardColor(DollFeatureScriptableObject pDollBeardColor) {
        Debug.Log("received beard color: " + pDollBeardColor);
        // The cast throws if the argument is not a HairstyleColorScriptableObject.
        var beardColorScriptable = (HairstyleColorScriptableObject) pDollBeardColor;

        Manager.CurrentDoll.BeardColor = beardColorScriptable;
        Debug.Log("Beard color: " + Manager.CurrentDoll.BeardColor);
        // Blur and darker layers share the BackBlurDarker colour. The skin layer is not tinted, so
        // it keeps its own colours.
        _blurImage.color = beardColorScriptable.BackBlurDarker;
        _mainImage.color = beardColorScriptable.Main;
        _shadowsImage.color = beardColorScriptable.Shadows;
        _darkerImage.color = beardColorScriptable.BackBlurDarker;
        _highlightsImage.color = beardColorScriptable.Highlights;
        _outlinesImage.color = beardColorScriptable.Outlines;
    }

    #endregion Change Features

    #region UI Functions

    /// <summary>
    ///     <inheritdoc cref="DollEditPanel.Exit()" />
    /// </summary>
    public override void Exit() {
        // These spacing values are restored for the shared layouts when leaving. Initialize and
        // AddButtons set 160 again when the panel reopens.
        _layoutOne.spacing = 55f;
        _layoutTwo.spacing = 55f;
        base.Exit();
    }

    #endregion UI Functions
}
