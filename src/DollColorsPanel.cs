/*
 * Shows a color picker that takes the place of whichever doll-edit panel was current, and builds
 * its color buttons from that panel's color or variant lists, filtered by the doll's gender.
 * InitializeColorPanel toggles the picker. On open it exits the current panel, stores it as the
 * origin, makes itself current and dispatches on the origin's type to one Show method. On the next
 * call DisableColorPanel hands control back by reinitializing the origin. Each button's click goes
 * to a Change method, which moves the highlight and forwards the chosen feature to the origin
 * panel. Exit saves each origin's scroll position, and the next opening restores it one frame
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Uses the single-view button list, the button prefab, the two viewport content transforms,
/// _scrolling, _buttonsOnTop and the selection fields from DollEditPanel. On top of these it adds a
/// two-row dual view, which hairstyle and outfit origins can use for independent top and bottom
/// choices.
/// </summary>
public class DollColorsPanel : DollEditPanel
{
    protected List<GameObject> _dualTopButtonObjects = new List<GameObject>();
    protected List <DollEditButton> _dualTopButtons = new List<DollEditButton>();
    protected List<GameObject> _dualBottomButtonObjects = new List<GameObject>();
    protected List<DollEditButton> _dualBottomButtons = new List<DollEditButton>();

    /// <summary>
    /// Swapped onto _colorIconImage: the selected sprite while the picker is open, and the default
    /// sprite on close or Exit.
    /// </summary>
    [SerializeField]
    private Sprite _colorIconDefaultSprite;
    [SerializeField]
    private Sprite _colorIconSelectedSprite;
    /// <summary>
    /// Set visible again by DisableColorPanel and Exit; nothing in this class hides it.
    /// </summary>
    [SerializeField]
    private GameObject _categoriesRow;
    /// <summary>
    /// Shown on open and hidden on close. Its Text is reset to the pick prompt at each opening and
    /// replaced for dual, freckles and background origins.
    /// </summary>
    [SerializeField]
    private GameObject _colorText;
    [SerializeField]
    private Text _colorTextText;
    /// <summary>
    /// Hidden for freckles and background origins; Exit shows it again.
    /// </summary>
    [SerializeField]
    private GameObject _buttonsScrollView;
    [SerializeField]
    private GameObject _frecklesTransparencyPanel;
    [SerializeField]
    private GameObject _backgroundBlurPanel;
    [SerializeField]
    private GameObject _buttonNext;
    [SerializeField]
    private GameObject _buttonBack;
    [SerializeField]
    private Image _colorIconImage;

    /// <summary>
    /// Every path in this class that changes these two views sets them opposite to each other.
    /// InitializeColorPanel and Exit return to the one-color view, and the dual branches of the
    /// hairstyle and outfit builders switch to the dual view.
    /// </summary>
    [SerializeField]
    private GameObject _oneColorView;
    [SerializeField]
    private GameObject _dualColorView;
    /// <summary>
    /// Parents of the dual-row buttons; RemoveButtons destroys every child of both.
    /// </summary>
    [SerializeField]
    private Transform _dualTop;
    [SerializeField]
    private Transform _dualBottom;
    /// <summary>
    /// Instantiated directly under _dualTop and _dualBottom. Each must carry a DollButtonBox whose
    /// Button has a DollEditButton, because the builders and RemoveButtons fetch these with
    /// GetComponent.
    /// </summary>
    [SerializeField]
    private GameObject _dualTopButtonPrefab;
    [SerializeField]
    private GameObject _dualBottomButtonPrefab;
    /// <summary>
    /// Exit saves the horizontal positions of these scroll rects and WaitBeforeFixingScrollDual
    /// restores them.
    /// </summary>
    [SerializeField]
    private ScrollRect _dualTopScrollRect;
    [SerializeField]
    private ScrollRect _dualBottomScrollRect;
    /// <summary>
    /// ScrollAmount on these is set by DetermineDualScrollAmount from the number of buttons in each
    /// dual row.
    /// </summary>
    [SerializeField]
    private ScrollingSystem _dualTopScrolling;
    [SerializeField]
    private ScrollingSystem _dualBottomScrolling;
    /// <summary>
    /// The dual builders set the padding and spacing of these layouts from the screen ratio.
    /// </summary>
    [SerializeField]
    private HorizontalLayoutGroup _dualTopContentLayout;
    [SerializeField]
    private HorizontalLayoutGroup _dualBottomContentLayout;

    /// <summary>
    /// The box currently highlighted in each dual row. The Change methods reset it before
    /// highlighting the clicked box, and the builders seed it with the box whose color matches the
    /// doll's current color.
    /// </summary>
    private DollButtonBox _previousSelectedDualTop;
    private DollButtonBox _previousSelectedDualBottom;

    /// <summary>
    /// The panel that was current when the picker opened. It decides which builder runs and which
    /// scroll fields Exit writes, and DisableColorPanel reinitializes it.
    /// </summary>
    private DollEditPanel _originPanel;
    /// <summary>
    /// Typed casts of _originPanel, each set only by the matching branch of InitializeColorPanel;
    /// every builder and Change method reads only its own reference.
    /// </summary>
    private DollEyebrowsStylePanel _eyebrowsPanel;
    private DollNecklacePanel _necklacePanel;
    private DollGlassesPanel _glassesPanel;
    private DollEarringsPanel _earringsPanel;
    private DollHairstylePanel _hairstylePanel;
    private DollBeardsPanel _beardPanel;
    private DollOutfitPanel _outfitPanel;

    /// <summary>
    /// The next slot index in _panelButtonObjects for the builders that use it instead of a local
    /// counter; Exit resets it to 0.
    /// </summary>
    private int _buttonCounter = 0;
    private float _scrollPosition = 0f;
    //Scroll preferences
    private float _eyebrowsScrollPosition = 0f;
    private float _necklaceScrollPosition = 0f;
    private float _glassesScrollPosition = 0f;
    private float _earringsScrollPosition = 0f;
    private float _hairstyleScrollPosition = 0f;
    private float _hairstyleScrollPositionTop = 0f;
    private float _hairstyleScrollPositionBottom = 0f;
    private float _beardsScrollPosition = 0f;
    private float _outfitScrollPosition = 0f;
    private float _outfitScrollPositionTop = 0f;
    private float _outfitScrollPositionBottom = 0f;
    private float _sweaterScrollPosition = 0f;
    private float _sweaterScrollPositionTop = 0f;
    private float _sweaterScrollPositionBottom = 0f;

    /// <summary>
    /// Caches the creator manager when the object starts; the class reads it both through _manager
    /// and through the Manager property.
    /// </summary>
    private void Start()
    {
        Debug.Log("Initialized colors panel");
        _manager = FindObjectOfType<DollCreatorManager>();
    }

    /// <summary>
    /// Toggle entry point: opens the picker when it is inactive and closes it back to the origin
    /// panel when it is active. Opening must exit the current panel before capturing it, because
    /// _originPanel is read from CurrentPanel after that Exit call and before CurrentPanel is
    /// reassigned.
    /// </summary>
    public void InitializeColorPanel()
    {

        if (!_isActive)
        {
            //Kind of a hack to fix something that happened on one of the older versions about buttons not activating correctly when entering a submenu the first time around
            _dualColorView.SetActive(false);
            _oneColorView.SetActive(true);
            // Reset to four columns at every opening, because the glasses builder lowers it to two
            // and nothing else in this class sets it back.
            _scrolling.ColumnsPerScreen = 4;
            _scrolling.DoCheck = true;

            if (Manager != null)
            {
                Debug.Log("Initializing panel: " + this, this);
                // Leaves the previous panel while CurrentPanel still points at it, so that panel's
                // own Exit runs before this one becomes current.
                Manager.CurrentPanel.Exit();
            }
            // This flag makes the next call close the picker instead of opening it; Exit and
            // DisableColorPanel clear it.
            _isActive = true;
            _colorText.SetActive(true);
            _colorIconImage.sprite = _colorIconSelectedSprite;

            Debug.Log("Initialize color panel");
            // Read after the Exit call above but before the next line replaces CurrentPanel, so it
            // holds the panel the user came from.
            _originPanel = _manager.CurrentPanel;

            _manager.CurrentPanel = this;

            Debug.Log("Origin panel? " + _originPanel);
            // Default prompt, overwritten below for dual, freckles and background origins.
            _colorTextText.text = "Pick a Color";

            // Dispatches on the origin's runtime type. The spacing method called before each
            // builder changes layout only when DollifyManager's ratio flag is set. Each builder
            // appends buttons and hands its row counts to _scrolling.
            if (_originPanel is DollEyebrowsStylePanel)
            {
                FixButtonsEight();
                _eyebrowsPanel = (DollEyebrowsStylePanel)_originPanel;
                ShowEyebrowsColorsButtons();
            }
            else if (_originPanel is DollNecklacePanel)
            {
                FixButtonsEight();
                _necklacePanel = (DollNecklacePanel)_originPanel;
                ShowNecklaceColorsButtons();
            }
            else if (_originPanel is DollGlassesPanel)
            {
                // Glasses and outfit origins use the four-per-screen spacing; the others use the
                // eight-per-screen spacing.
                FixButtonsFour();
                _glassesPanel = (DollGlassesPanel)_originPanel;
                ShowGlassesColorsButtons();
            }
            else if (_originPanel is DollEarringsPanel)
            {
                Debug.Log("Loading earrings");
                FixButtonsEight();
                _earringsPanel = (DollEarringsPanel)_originPanel;
                ShowEarringsColorsButtons();
            }
            else if (_originPanel is DollHairstylePanel)
            {
                FixButtonsEight();
                _hairstylePanel = (DollHairstylePanel)_originPanel;
                ShowHairstyleColorsButtons();
            }
            else if (_originPanel is DollBeardsPanel)
            {
                FixButtonsEight();
                _beardPanel = (DollBeardsPanel)_originPanel;
                ShowBeardColorsButtons();
            }
            else if (_originPanel is DollOutfitPanel)
            {
                Debug.Log("Opening outfit panel colors");
                FixButtonsFour();
                _outfitPanel = (DollOutfitPanel)_originPanel;
                ShowOutfitColorsButtons();
            }
            else if (_originPanel is DollFrecklesPanel)
            {
                // Freckles and background origins get no color buttons. Any scrolling buttons are
                // removed, the button scroll view is hidden and that origin's own sub-panel is
                // shown. Exit reverses this through CloseAdditionalPanels and by showing the
                // scroll view again.
                _colorTextText.text = "Transparency";
                _scrolling.RemoveButtons();
                _buttonsScrollView.SetActive(false);
                _frecklesTransparencyPanel.SetActive(true);
            }
            else if (_originPanel is DollBackgroundPanel)
            {
                // Sets the background panel's input flag to the value it recorded as
                // InputBeforeExit, since that panel was exited a few lines above.
                FindObjectOfType<DollBackgroundPanel>().SetAcceptInput(FindObjectOfType<DollBackgroundPanel>().InputBeforeExit);
                _colorTextText.text = "Add a Blur";
                _scrolling.RemoveButtons();
                _buttonsScrollView.SetActive(false);
                _backgroundBlurPanel.SetActive(true);
            }

            // Runs after every branch, including freckles and background, where no buttons were
            // built.
            SetCurrentSelectedDollFeature();
            _scrolling.PrepareScroll();

            // When the top row fits in one screen there is nothing to scroll, so the scrolling
            // system's buttons are removed. For example, 4 top buttons with 4 columns removes
            // them, while 5 top buttons keeps them.
            if (_scrolling.ButtonsOnTop <= _scrolling.ColumnsPerScreen)
            {
                _scrolling.RemoveButtons();
            }
        }
        else
        {
            // A call while the picker is active closes it.
            DisableColorPanel();
        }
    }


    /// <summary>
    /// Replaces the base adjustment for very tall screens with a log only, so this panel's layout
    /// comes from the spacing methods below.
    /// </summary>
    public override void FixButtonsForSuperTall()
    {
        Debug.Log("overriding fixing buttons and doing nothing");
    }

    /// <summary>
    /// Tightens both button rows for eight buttons per screen: spacing 16 and padding -40 on each
    /// side. Negative padding lets the first and last buttons reach past the content edges. Returns
    /// unchanged unless DollifyManager.Instance reports the ratio flag, so other devices keep
    /// whatever values the layouts already hold.
    /// </summary>
    public void FixButtonsEight()
    {
        if (!DollifyManager.Instance.DeviceHasIPhoneXRatio)
        {
            return;
        }

        Debug.Log("Fix eight buttons on color");
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 16f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -40;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -40;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 16f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -40;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -40;
    }

    /// <summary>
    /// Same shape as the eight-button variant, with spacing 110 and padding -20 on each side.
    /// </summary>
    public void FixButtonsSix()
    {
        if (!DollifyManager.Instance.DeviceHasIPhoneXRatio)
        {
            return;
        }

        Debug.Log("Fix six buttons on color");
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    /// <summary>
    /// Four-per-screen variant with spacing 44 and padding -20, used for glasses and outfit
    /// origins.
    /// </summary>
    public void FixButtonsFour()
    {
        if (!DollifyManager.Instance.DeviceHasIPhoneXRatio)
        {
            return;
        }

        Debug.Log("Fix four buttons on color");
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 44f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 44f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    /// <summary>
    /// Closes the picker and reopens the origin through its Initialize. InitializeColorPanel must
    /// have opened the picker at least once, since _originPanel is assigned only there.
    /// </summary>
    public void DisableColorPanel()
    {
        _isActive = false;
        _categoriesRow.SetActive(true);
        _colorText.SetActive(false);
        _colorIconImage.sprite = _colorIconDefaultSprite;
        _originPanel.Initialize();
    }

    /// <summary>
    /// Builds one button per eyebrow color that matches the doll's gender and, when the color lists
    /// compatible skins, the doll's current skin. Buttons fill the top row four at a time, then the
    /// bottom row four at a time, and so on. With 10 matches, buttons 0–3 and 8–9 go on top (6
    /// buttons) and buttons 4–7 go below.
    /// </summary>
    private void ShowEyebrowsColorsButtons()
    {
        SkinScriptableObject skin = Manager.CurrentDoll.Skin;
        EyebrowsColorScriptableObject[] colours = _eyebrowsPanel.EyebrowsColorsList;
        Debug.Log("EYEBROWS IN LIST: " + colours.Length);
        int colsPerRow = 4;
        int currentCol = 0;
        bool orderTop = true;

        for (int i = 0; i < colours.Length; i++)
        {
            bool correctGender = false;

            // && binds tighter than ||, so this reads as (female flag and female doll) or (male
            // flag and male doll). A color with both flags set matches either gender.
            if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                correctGender = true;
            }
            
            if (correctGender)
            {
                // A non-empty CompatibleSkins list limits the color to those skins, and an empty
                // list accepts every skin. A skin listed twice adds two buttons, since each
                // matching entry adds one.
                if (colours[i].CompatibleSkins.Length > 0)
                {
                    for (int j = 0; j < colours[i].CompatibleSkins.Length; j++)
                    {
                        if (colours[i].CompatibleSkins[j] == skin)
                        {
                            Debug.Log("Adding color: " + colours[i]);
                            // Indexed by _buttonCounter, so the element just added is found at
                            // that index only while _buttonCounter equals the list count before
                            // the Add.
                            _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                            if (orderTop)
                            {
                                _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                                _buttonsOnTop++;
                            }
                            else
                            {
                                _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                            }

                            DollButtonBox buttonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                            buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                            GameObject button = buttonBox.Button;
                            Image buttonImage = buttonBox.ButtonImage;
                            buttonImage.sprite = _eyebrowsPanel.ColorButtonIcon;
                            buttonImage.color = colours[i].EyebrowsHairColor;
                            buttonImage.SetNativeSize();
                            // Positions the icon near the box origin after SetNativeSize has sized
                            // it to the sprite.
                            buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                            buttonImage.preserveAspect = true;

                            DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                            buttonScript.DollEditFeature = colours[i];

                            // The lambda captures buttonScript, which is a new variable in each
                            // iteration, so every button passes its own feature.
                            buttonScript.onClick.AddListener(() => ChangeEyebrowsColor(buttonScript.DollEditFeature));
                            _buttonCounter++;
                            currentCol++;

                            // After colsPerRow buttons the target row flips, which produces blocks
                            // of four that alternate between the two rows.
                            if (currentCol == colsPerRow)
                            {
                                currentCol = 0;
                                if (orderTop)
                                {
                                    orderTop = false;
                                }
                                else
                                {
                                    orderTop = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A color with no skin list goes through the same steps as a skin match.
                    _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                    if (orderTop)
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                        _buttonsOnTop++;
                    }
                    else
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                    }

                    DollButtonBox buttonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                    buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = buttonBox.Button;
                    Image buttonImage = buttonBox.ButtonImage;
                    buttonImage.sprite = _eyebrowsPanel.ColorButtonIcon;
                    buttonImage.color = colours[i].EyebrowsHairColor;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];

                    buttonScript.onClick.AddListener(() => ChangeEyebrowsColor(buttonScript.DollEditFeature));
                    _buttonCounter++;
                    currentCol++;

                    if (currentCol == colsPerRow)
                    {
                        currentCol = 0;
                        if (orderTop)
                        {
                            orderTop = false;
                        }
                        else
                        {
                            orderTop = true;
                        }
                    }
                }

            }
        }

        // Hands the top-row count to the scrolling system; InitializeColorPanel compares it with
        // ColumnsPerScreen after PrepareScroll.
        _scrolling.ButtonsOnTop = _buttonsOnTop;
        _scrolling.ButtonsOnBot = _buttonsOnBot;

        // Restores the eyebrow scroll position that Exit saved, once the frame has ended and the
        // new buttons are laid out.
        StartCoroutine(WaitBeforeFixingScrollNormal(_eyebrowsScrollPosition));
    }

    /// <summary>
    /// Click handler. It resets the previously selected box to its normal look, records the new
    /// feature and lets the base OnFeatureSelect react, then applies the color through the eyebrows
    /// panel. A null feature is logged and still passed on.
    /// </summary>
    public void ChangeEyebrowsColor(DollFeatureScriptableObject pDollEditFeature)
    {
        if (_currentSelectedButton != null)
        {
            _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
        }
        _currentSelectedDollFeature = pDollEditFeature;
        OnFeatureSelect();

        if (pDollEditFeature == null)
        {
            Debug.Log("Feature is null!");
        }

        _eyebrowsPanel.ChangeEyebrowsColor(pDollEditFeature);
    }

    /// <summary>
    /// Builds buttons from the current necklace type's variants, filtered by gender, and uses a
    /// local counter as the list index. Female dolls see each variant's icon sprite. Male dolls see
    /// the prefab's own sprite tinted with the variant's color.
    /// </summary>
    private void ShowNecklaceColorsButtons()
    {
        NecklaceTypeScriptableObject necklaceType = _necklacePanel.CurrentNecklaceType;
        int colsPerRow = 4;
        int currentCol = 0;
        bool orderTop = true;

        int counter = 0;
        for (int i = 0; i < necklaceType.Necklaces.Length; i++)
        {
            bool correctGender = false;
            if (necklaceType.Necklaces[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || necklaceType.Necklaces[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                correctGender = true;
            }

            if (correctGender)
            {
                // The new element is found at the local counter only when _panelButtonObjects
                // starts this loop empty.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (orderTop)
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformOne, false);
                    // Only top-row additions are counted.
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                DollButtonBox buttonBox = _panelButtonObjects[counter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                GameObject button = buttonBox.Button;
                Image buttonImage = buttonBox.ButtonImage;

                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                buttonImage.preserveAspect = true;
                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
                {
                    buttonImage.sprite = necklaceType.Necklaces[i].NecklaceIconSprite;
                }
                else
                {
                    buttonImage.color = necklaceType.Necklaces[i].NecklaceColor;
                }

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();

                buttonScript.DollEditFeature = necklaceType.Necklaces[i];

                // Every button goes to ChangeNecklaceColor, which loads the chosen variant as the
                // necklace feature.
                buttonScript.onClick.AddListener(() => ChangeNecklaceColor(buttonScript.DollEditFeature));

                currentCol++;
                if (currentCol == colsPerRow)
                {
                    currentCol = 0;
                    if (orderTop)
                    {
                        orderTop = false;
                    }
                    else
                    {
                        orderTop = true;
                    }
                }
                // Advances only for added buttons, so it stays in step with the buttons this loop
                // has placed.
                counter++;
            }
        }

        _scrolling.ButtonsOnTop = _buttonsOnTop;
        _scrolling.ButtonsOnBot = _buttonsOnBot;

        StartCoroutine(WaitBeforeFixingScrollNormal(_necklaceScrollPosition));
    }

    /// <summary>
    /// Same selection steps as the eyebrows handler, but the choice is applied with LoadFeature on
    /// the necklace panel and a null feature is not logged.
    /// </summary>
    public void ChangeNecklaceColor(DollFeatureScriptableObject pDollEditFeature)
    {
        if (_currentSelectedButton != null)
        {
            _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
        }
        _currentSelectedDollFeature = pDollEditFeature;
        OnFeatureSelect();

        _necklacePanel.LoadFeature(pDollEditFeature);
    }

    /// <summary>
    /// Builds glasses variants two per block. Both colsPerRow and the scrolling system's
    /// ColumnsPerScreen are 2, so with 5 matches buttons 0–1 and 4 go on top (3 buttons) and
    /// buttons 2–3 go below. Each box is resized to 400 by 200.
    /// </summary>
    private void ShowGlassesColorsButtons()
    {
        GlassesTypeScriptableObject glassesType = _glassesPanel.CurrentGlassesType;
        int colsPerRow = 2;
        int currentCol = 0;
        bool orderTop = true;

        int counter = 0;

        _scrolling.ColumnsPerScreen = 2;


        for (int i = 0; i < glassesType.Glasses.Length; i++)
        {
            bool correctGender = false;
            if (glassesType.Glasses[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || glassesType.Glasses[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                correctGender = true;
            }

            if (correctGender)
            {
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformOne, false);
                if (orderTop)
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformTwo, false);
                }
                _panelButtonObjects[counter].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 200f);

                DollButtonBox buttonBox = _panelButtonObjects[counter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                GameObject button = buttonBox.Button;
                Image buttonImage = buttonBox.ButtonImage;

                // Female icons load from Resources by the variant's GlassesSprite path, and male
                // icons load the same name from the glasses asset bundle. The bundle is fetched
                // for every button, including those on the female path.
                AssetBundle assetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Glasses);
                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
                {
                    buttonImage.sprite = Resources.Load<Sprite>(glassesType.Glasses[i].GlassesSprite);
                }
                else
                {
                    buttonImage.sprite = assetBundle.LoadAsset<Sprite>(glassesType.Glasses[i].GlassesSprite);
                }

                buttonImage.preserveAspect = true;
                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    // Male icons are drawn at 1.5 times their size.
                    buttonImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();

                buttonScript.DollEditFeature = glassesType.Glasses[i];

                buttonScript.onClick.AddListener(() => ChangeGlassesColor(buttonScript.DollEditFeature));

                currentCol++;
                if (currentCol == colsPerRow)
                {
                    currentCol = 0;
                    if (orderTop)
                    {
                        orderTop = false;
                    }
                    else
                    {
                        orderTop = true;
                    }
                }
                counter++;
            }
        }

        _scrolling.ButtonsOnTop = _buttonsOnTop;
        _scrolling.ButtonsOnBot = _buttonsOnBot;

        StartCoroutine(WaitBeforeFixingScrollNormal(_glassesScrollPosition));
    }

    /// <summary>
    /// Logs the choice, then follows the same steps as the necklace handler: reset the old
    /// highlight, record the feature, call OnFeatureSelect and call LoadFeature.
    /// </summary>
    public void ChangeGlassesColor(DollFeatureScriptableObject pDollEditFeature)
    {
        Debug.Log("Change glasses color: " + pDollEditFeature);
        if (_currentSelectedButton != null)
        {
            _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
        }
        _currentSelectedDollFeature = pDollEditFeature;
        OnFeatureSelect();

        _glassesPanel.LoadFeature(pDollEditFeature);
    }

    /// <summary>
    /// Four-per-block builder over the current earrings type's variants. As with necklaces, female
    /// dolls get icon sprites and male dolls get tinted prefab sprites.
    /// </summary>
    private void ShowEarringsColorsButtons()
    {
        EarringsTypeScriptableObject earringsType = _earringsPanel.CurrentEarringsType;
        int colsPerRow = 4;
        int currentCol = 0;
        bool orderTop = true;

        int counter = 0;
        Debug.Log("Earring variations: " + earringsType.Earrings.Length);
        for (int i = 0; i < earringsType.Earrings.Length; i++)
        {
            bool correctGender = false;
            if (earringsType.Earrings[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || earringsType.Earrings[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                correctGender = true;
            }

            if (correctGender)
            {
                
                Debug.Log("Adding earring: " + i);
                Debug.Log("name: " + earringsType.Earrings[i]);
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (orderTop)
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[counter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                DollButtonBox buttonBox = _panelButtonObjects[counter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                GameObject button = buttonBox.Button;
                Image buttonImage = buttonBox.ButtonImage;

                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                buttonImage.preserveAspect = true;

                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
                {
                    buttonImage.sprite = earringsType.Earrings[i].EarringsIcon;
                }
                else
                {
                    buttonImage.color = earringsType.Earrings[i].EarringColor;
                }

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();

                buttonScript.DollEditFeature = earringsType.Earrings[i];

                buttonScript.onClick.AddListener(() => ChangeEarringsColor(buttonScript.DollEditFeature));

                currentCol++;
                if (currentCol == colsPerRow)
                {
                    currentCol = 0;
                    if (orderTop)
                    {
                        orderTop = false;
                    }
                    else
                    {
                        orderTop = true;
                    }
                }
                counter++;
            }
        }

        _scrolling.ButtonsOnTop = _buttonsOnTop;
        _scrolling.ButtonsOnBot = _buttonsOnBot;

        StartCoroutine(WaitBeforeFixingScrollNormal(_earringsScrollPosition));
    }

    /// <summary>
    /// Forwards the chosen variant to the earrings panel's LoadFeature after the usual selection
    /// steps.
    /// </summary>
    public void ChangeEarringsColor(DollFeatureScriptableObject pDollEditFeature)
    {
        if (_currentSelectedButton != null)
        {
            _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
        }
        _currentSelectedDollFeature = pDollEditFeature;
        OnFeatureSelect();

        _earringsPanel.LoadFeature(pDollEditFeature);
    }

    /// <summary>
    /// Builds one of two layouts, depending on the hairstyle panel's DualColorView flag. The dual
    /// view puts hat colors on the top row and hair colors on the bottom. The other layout uses the
    /// usual alternating rows of hair colors. Both scroll-restore coroutines start either way, and
    /// each sets only its own scroll rects.
    /// </summary>
    private void ShowHairstyleColorsButtons()
    {
        HairstyleColorScriptableObject[] colours = _hairstylePanel.HairstyleColorsList;
        OutfitColorScriptableObject[] hatColours = _hairstylePanel.HatColorsList;
        Debug.Log("Colors in array: " + colours.Length);
        int colsPerRow = 4;
        int currentCol = 0;
        bool orderTop = true;

        int dualCountTop = 0;
        int dualCountBottom = 0;

        if (_hairstylePanel.DualColorView)
        {
            _colorTextText.text = "Pick 2 Colors!";
            // Height over width, so portrait screens give values above 1; for example, 1920 by
            // 1080 gives about 1.778.
            float screenRatio = (float)Screen.height / Screen.width;
            Debug.Log("Screen height: " + Screen.height);
            Debug.Log("Screen width: " + Screen.width);
            Debug.Log("Current ratio: " + screenRatio);
            // Below a ratio of 1.5 the dual rows get zero side padding. From 1.5 upward the
            // padding comes from the linear fit in GetDualPaddingValue, for example -56 at a ratio
            // of 2.0.
            if (screenRatio < 1.5f)
            {
                _dualTopContentLayout.padding.left = 0;
                _dualBottomContentLayout.padding.left = 0;
                _dualTopContentLayout.padding.right = 0;
                _dualBottomContentLayout.padding.right = 0;
            }
            else
            {
                _dualTopContentLayout.padding.left = GetDualPaddingValue(screenRatio);
                _dualBottomContentLayout.padding.left = GetDualPaddingValue(screenRatio);
                _dualTopContentLayout.padding.right = GetDualPaddingValue(screenRatio);
                _dualBottomContentLayout.padding.right = GetDualPaddingValue(screenRatio);
            }
            
            Debug.Log("Padding: " + _dualBottomContentLayout.padding.right);

            // Spacing uses the linear fit in both branches, even below 1.5; for example, a ratio
            // of 1.333 gives about 167.
            _dualTopContentLayout.spacing = GetDualSpacingValue(screenRatio);
            _dualBottomContentLayout.spacing = GetDualSpacingValue(screenRatio);

            _dualColorView.SetActive(true);
            _oneColorView.SetActive(false);

            //First we do the hats
            for (int i = 0; i < hatColours.Length; i++)
            {
                bool correctGender = false;
                if (hatColours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || hatColours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    // Counts only the hat buttons actually added, so the scroll amount matches the
                    // top row.
                    dualCountTop++;
                    // Parented into the dual top row at instantiation, so these buttons do not use
                    // _buttonCounter, but they are still tracked in _panelButtonObjects.
                    GameObject buttonTop = Instantiate(_dualTopButtonPrefab, _dualTop);
                    _panelButtonObjects.Add(buttonTop);
                    DollButtonBox thisButtonBox = buttonTop.GetComponent<DollButtonBox>();
                    thisButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = thisButtonBox.Button;
                    Image buttonImage = thisButtonBox.ButtonImage;
                    buttonImage.sprite = _hairstylePanel.ColorButtonIcon;
                    buttonImage.color = hatColours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = hatColours[i];
                    // The lambda captures this iteration's box, so the handler can move the
                    // top-row highlight to it.
                    buttonScript.onClick.AddListener(() => ChangeHatColor(buttonScript.DollEditFeature, thisButtonBox));

                    // Preselects the box whose color equals the doll's current hat color and
                    // records it as the top row's highlight. If no color matches, the field keeps
                    // its earlier value.
                    if (hatColours[i].Equals(DollCreatorManager.Instance.CurrentDoll.HatColor))
                    {
                        _previousSelectedDualTop = thisButtonBox;
                        thisButtonBox.DoClickSequence();
                    }
                }
            }

            //Then we do the hairstyles
            for (int i = 0; i < colours.Length; i++)
            {
                bool correctGender = false;
                if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    dualCountBottom++;
                    GameObject buttonBottom = Instantiate(_dualBottomButtonPrefab, _dualBottom);
                    _panelButtonObjects.Add(buttonBottom);
                    DollButtonBox thisButtonBox = buttonBottom.GetComponent<DollButtonBox>();
                    thisButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = thisButtonBox.Button;
                    Image buttonImage = thisButtonBox.ButtonImage;
                    buttonImage.sprite = _hairstylePanel.ColorButtonIcon;
                    buttonImage.color = colours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];
                    // Passing true sends the click through the dual branch of
                    // ChangeHairstyleColor.
                    buttonScript.onClick.AddListener(() => ChangeHairstyleColor(buttonScript.DollEditFeature, thisButtonBox, true));

                    if (colours[i].Equals(DollCreatorManager.Instance.CurrentDoll.HairstyleColor))
                    {
                        _previousSelectedDualBottom = thisButtonBox;
                        thisButtonBox.DoClickSequence();
                    }
                }
            }
            // For example, 12 hat colors make 4 columns of three and a ScrollAmount of 1/3.
            _dualTopScrolling.ScrollAmount = DetermineDualScrollAmount(dualCountTop);
            _dualBottomScrolling.ScrollAmount = DetermineDualScrollAmount(dualCountBottom);
        }
        else
        {
            // Single-view hair colors follow the eyebrow layout: blocks of four alternating
            // between the rows, indexed by _buttonCounter.
            for (int i = 0; i < colours.Length; i++)
            {
                bool correctGender = false;
                if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                    if (orderTop)
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                        _buttonsOnTop++;
                    }
                    else
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                    }

                    DollButtonBox buttonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                    buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = buttonBox.Button;
                    Image buttonImage = buttonBox.ButtonImage;
                    buttonImage.sprite = _hairstylePanel.ColorButtonIcon;
                    buttonImage.color = colours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];

                    // Passing false selects the single-view branch, which uses the base class's
                    // selected-button highlight instead of the dual fields.
                    buttonScript.onClick.AddListener(() => ChangeHairstyleColor(buttonScript.DollEditFeature, buttonBox, false));
                    _buttonCounter++;
                    currentCol++;

                    if (currentCol == colsPerRow)
                    {
                        currentCol = 0;
                        if (orderTop)
                        {
                            orderTop = false;
                        }
                        else
                        {
                            orderTop = true;
                        }
                    }
                }
            }

            _scrolling.ButtonsOnTop = _buttonsOnTop;
            _scrolling.ButtonsOnBot = _buttonsOnBot;
        }
        // Both restores start whichever view was built; the dual one writes to the dual scroll
        // rects even while they are hidden.
        StartCoroutine(WaitBeforeFixingScrollNormal(_hairstyleScrollPosition));
        StartCoroutine(WaitBeforeFixingScrollDual(_hairstyleScrollPositionTop, _hairstyleScrollPositionBottom));
    }

    /// <summary>
    /// In dual mode only the bottom-row highlight moves and _currentSelectedDollFeature keeps its
    /// old value. In single mode the base selection fields are updated instead. In both modes
    /// OnFeatureSelect runs and the hairstyle panel receives the color.
    /// </summary>
    public void ChangeHairstyleColor(DollFeatureScriptableObject pDollEditFeature, DollButtonBox pButtonBox, bool pDual)
    {
        if (pDual)
        {
            if (_previousSelectedDualBottom != null)
            {
                _previousSelectedDualBottom.DoNormalSequence();
            }
            _previousSelectedDualBottom = pButtonBox;
            _previousSelectedDualBottom.DoClickSequence();
        }
        else
        {
            if (_currentSelectedButton != null)
            {
                _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
            }
            _currentSelectedDollFeature = pDollEditFeature;
        }
        OnFeatureSelect();

        if (pDollEditFeature == null)
        {
            Debug.Log("Feature is null!");
        }

        _hairstylePanel.ChangeHairstyleColor(pDollEditFeature);
    }

    /// <summary>
    /// Top-row counterpart of the dual hair branch: moves the top highlight to the clicked box and
    /// sends the color to the hairstyle panel as the hat color.
    /// </summary>
    public void ChangeHatColor(DollFeatureScriptableObject pDollEditFeature, DollButtonBox pButtonBox)
    {
        if (_previousSelectedDualTop != null)
        {
            _previousSelectedDualTop.DoNormalSequence();
        }
        _previousSelectedDualTop = pButtonBox;
        _previousSelectedDualTop.DoClickSequence();
        OnFeatureSelect();

        if (pDollEditFeature == null)
        {
            Debug.Log("Feature is null!");
        }

        _hairstylePanel.ChangeHatColor(pDollEditFeature);
    }

    /// <summary>
    /// Same four-per-block layout and gender filter as the single hair view, but over the beards
    /// panel's colors, with its icon sprite and its own saved scroll position.
    /// </summary>
    private void ShowBeardColorsButtons()
    {
        HairstyleColorScriptableObject[] colours = _beardPanel.BeardColorsList;
        Debug.Log("Colors in array: " + colours.Length);
        int colsPerRow = 4;
        int currentCol = 0;
        bool orderTop = true;

        for (int i = 0; i < colours.Length; i++)
        {
            bool correctGender = false;
            if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                correctGender = true;
            }

            if (correctGender)
            {
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (orderTop)
                {
                    _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                DollButtonBox buttonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);
                GameObject button = buttonBox.Button;
                Image buttonImage = buttonBox.ButtonImage;
                buttonImage.sprite = _beardPanel.ColorButtonIcon;
                buttonImage.color = colours[i].Main;
                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                buttonImage.preserveAspect = true;

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = colours[i];

                buttonScript.onClick.AddListener(() => ChangeBeardColor(buttonScript.DollEditFeature));
                _buttonCounter++;
                currentCol++;

                if (currentCol == colsPerRow)
                {
                    currentCol = 0;
                    if (orderTop)
                    {
                        orderTop = false;
                    }
                    else
                    {
                        orderTop = true;
                    }
                }
                
            }
        }

        _scrolling.ButtonsOnTop = _buttonsOnTop;
        _scrolling.ButtonsOnBot = _buttonsOnBot;

        StartCoroutine(WaitBeforeFixingScrollNormal(_beardsScrollPosition));
    }

    /// <summary>
    /// Runs the usual selection steps, then calls ChangeBeardColor on the beards panel; a null
    /// feature is logged and still passed on.
    /// </summary>
    public void ChangeBeardColor(DollFeatureScriptableObject pDollEditFeature)
    {
        if (_currentSelectedButton != null)
        {
            _currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
        }
        _currentSelectedDollFeature = pDollEditFeature;
        OnFeatureSelect();

        if (pDollEditFeature == null)
        {
            Debug.Log("Feature is null!");
        }

        _beardPanel.ChangeBeardColor(pDollEditFeature);
    }

    /// <summary>
    /// Builds outfit colors from one list in either the dual or the single layout. In the dual view
    /// the same filtered list fills both rows, with the top row for the primary color and the
    /// bottom row for the secondary color. Preselection compares against the sweater colors when
    /// the origin is a sweater panel and against the outfit colors otherwise. Saved scroll
    /// positions are split the same way.
    /// </summary>
    private void ShowOutfitColorsButtons()
    {
        Debug.Log("Show outfit colors. Dual color view: " + _outfitPanel.DualColorView);
        OutfitColorScriptableObject[] colours = _outfitPanel.OutfitColorList;

        if (_outfitPanel.DualColorView)
        {
            _colorTextText.text = "Pick 2 Colors!";
            float screenRatio = (float)Screen.height / Screen.width;
            Debug.Log("Screen height: " + Screen.height);
            Debug.Log("Screen width: " + Screen.width);
            Debug.Log("Current ratio: " + screenRatio);
            // Same ratio-driven padding and spacing as the hairstyle dual view.
            if (screenRatio < 1.5f)
            {
                _dualTopContentLayout.padding.left = 0;
                _dualBottomContentLayout.padding.left = 0;
                _dualTopContentLayout.padding.right = 0;
                _dualBottomContentLayout.padding.right = 0;
            }
            else
            {
                _dualTopContentLayout.padding.left = GetDualPaddingValue(screenRatio);
                _dualBottomContentLayout.padding.left = GetDualPaddingValue(screenRatio);
                _dualTopContentLayout.padding.right = GetDualPaddingValue(screenRatio);
                _dualBottomContentLayout.padding.right = GetDualPaddingValue(screenRatio);
            }

            Debug.Log("Padding: " + _dualBottomContentLayout.padding.right);

            _dualTopContentLayout.spacing = GetDualSpacingValue(screenRatio);
            _dualBottomContentLayout.spacing = GetDualSpacingValue(screenRatio);

            _dualColorView.SetActive(true);
            _oneColorView.SetActive(false);
            // First pass fills the top (primary) row.
            for (int i = 0; i < colours.Length; i++)
            {
                bool correctGender = false;
                if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    GameObject buttonTop = Instantiate(_dualTopButtonPrefab, _dualTop);
                    _panelButtonObjects.Add(buttonTop);
                    DollButtonBox thisButtonBox = buttonTop.GetComponent<DollButtonBox>();
                    thisButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = thisButtonBox.Button;
                    Image buttonImage = thisButtonBox.ButtonImage;
                    buttonImage.sprite = _outfitPanel.ColorButtonIcon;
                    buttonImage.color = colours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];

                    // Passing true marks the top row as primary in ChangeOutfitColor.
                    buttonScript.onClick.AddListener(() => ChangeOutfitColor(buttonScript.DollEditFeature, thisButtonBox, true));

                    // Tested before the outfit case, so a sweater origin compares only against
                    // sweater colors.
                    if (_originPanel is DollSweaterPanel)
                    {
                        if (colours[i].Equals(DollCreatorManager.Instance.CurrentDoll.SweaterColor))
                        {
                            _previousSelectedDualTop = thisButtonBox;
                            thisButtonBox.DoClickSequence();
                        }
                    }
                    else if (colours[i].Equals(DollCreatorManager.Instance.CurrentDoll.OutfitColor))
                    {
                        _previousSelectedDualTop = thisButtonBox;
                        thisButtonBox.DoClickSequence();
                    }
                }
            }

            // Second pass applies the same filter to the same list for the bottom (secondary) row,
            // so both rows show the same choices.
            for (int i = 0; i < colours.Length; i++)
            {
                bool correctGender = false;
                if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    GameObject buttonBottom = Instantiate(_dualBottomButtonPrefab, _dualBottom);
                    _panelButtonObjects.Add(buttonBottom);
                    DollButtonBox thisButtonBox = buttonBottom.GetComponent<DollButtonBox>();
                    thisButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = thisButtonBox.Button;
                    Image buttonImage = thisButtonBox.ButtonImage;
                    buttonImage.sprite = _outfitPanel.ColorButtonIcon;
                    buttonImage.color = colours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];

                    buttonScript.onClick.AddListener(() => ChangeOutfitColor(buttonScript.DollEditFeature, thisButtonBox, false));

                    // Secondary preselection mirrors the primary one, using the doll's secondary
                    // sweater or outfit color.
                    if (_originPanel is DollSweaterPanel)
                    {
                        if (colours[i].Equals(DollCreatorManager.Instance.CurrentDoll.SecondarySweaterColor))
                        {
                            _previousSelectedDualBottom = thisButtonBox;
                            thisButtonBox.DoClickSequence();
                        }
                    }
                    else if (colours[i].Equals(DollCreatorManager.Instance.CurrentDoll.SecondaryOutfitColor))
                    {
                        _previousSelectedDualBottom = thisButtonBox;
                        thisButtonBox.DoClickSequence();
                    }
                }
            }

            // Both rows hold the same filtered set, so half the list count is one row's size when
            // the list was empty beforehand. For example, 18 buttons give 9 per row, 3 columns and
            // a ScrollAmount of 0.5.
            _dualTopScrolling.ScrollAmount = DetermineDualScrollAmount(_panelButtonObjects.Count / 2);
            _dualBottomScrolling.ScrollAmount = DetermineDualScrollAmount(_panelButtonObjects.Count / 2);
        }
        else
        {
            // Sets the single view explicitly, mirroring the dual branch's switch.
            _dualColorView.SetActive(false);
            _oneColorView.SetActive(true);

            Debug.Log("Outfit Colors in array: " + colours.Length);
            int colsPerRow = 4;
            int currentCol = 0;
            bool orderTop = true;

            for (int i = 0; i < colours.Length; i++)
            {
                bool correctGender = false;
                if (colours[i].FemaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || colours[i].MaleObject && DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                {
                    correctGender = true;
                }

                if (correctGender)
                {
                    _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                    if (orderTop)
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                        _buttonsOnTop++;
                    }
                    else
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                    }

                    DollButtonBox thisButtonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                    thisButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = thisButtonBox.Button;
                    Image buttonImage = thisButtonBox.ButtonImage;
                    buttonImage.sprite = _outfitPanel.ColorButtonIcon;
                    buttonImage.color = colours[i].Main;
                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = colours[i];

                    // Uses the default pPrimary of true, so single-view outfit clicks change the
                    // primary color and move the top-row highlight field.
                    buttonScript.onClick.AddListener(() => ChangeOutfitColor(buttonScript.DollEditFeature, thisButtonBox));
                    _buttonCounter++;
                    currentCol++;

                    if (currentCol == colsPerRow)
                    {
                        currentCol = 0;
                        if (orderTop)
                        {
                            orderTop = false;
                        }
                        else
                        {
                            orderTop = true;
                        }
                    }
                }
            }

            // Only the top-row count is handed over here.
            _scrolling.ButtonsOnTop = _buttonsOnTop;
        }
        

        // Sweater and plain outfit origins restore from separate saved positions.
        if (_originPanel is DollSweaterPanel)
        {
            StartCoroutine(WaitBeforeFixingScrollNormal(_sweaterScrollPosition));
            StartCoroutine(WaitBeforeFixingScrollDual(_sweaterScrollPositionTop, _sweaterScrollPositionBottom));
        }
        else
        {
            StartCoroutine(WaitBeforeFixingScrollNormal(_outfitScrollPosition));
            StartCoroutine(WaitBeforeFixingScrollDual(_outfitScrollPositionTop, _outfitScrollPositionBottom));
        }
    }

    /// <summary>
    /// Maps the screen ratio on a straight line from (1.77777, 80) to (2.16533, 4). The slope m is
    /// about -196.1 and the intercept b about 428.6, so a ratio of 2.0 gives about 36.4. The line
    /// is not clamped: a ratio of 2.3 gives about -22.4, and ratios below 1.77777 give more than
    /// 80.
    /// </summary>
    private float GetDualSpacingValue(float pScreenRatio)
    {
        Debug.Log("Received screen ratio: " + pScreenRatio);
        float value = 0f;
        float screenMin = 1.77777f; //16:9, iPhone 6. Set these values on the dual scrollview.
        float screenMax = 2.16533f; //extra tall phones, iPhon XR.
        float widthMin = 80f; //Spacing in iPhone 6
        float widthMax = 4f; //Spacing in iPhone XR
                             // m = (valueAMax - valueAMin)/(valueBMax - valueBMin) (Slope of line by knowing minimum and maximum values)
        float m = (widthMax - widthMin) / (screenMax - screenMin);
        // b = valueAMin - (m * valueBMin) (b value of line by knowing m and minimum values)
        float b = (widthMin - (m * screenMin));
        Debug.Log("m: " + m);
        Debug.Log("b: " + b);
        // y = m * x + b (plug new value in our equation to get our new width offset on our spacing)
        value = (m * pScreenRatio) + b;

        Debug.Log("Spacing: " + value);
        return value;
    }

    /// <summary>
    /// Same two-point line for padding, from -50 at 1.77777 to -60 at 2.16533, rounded to an
    /// integer for the layout's RectOffset. Here m is about -25.8 and b about -4.13, so a ratio of
    /// 2.0 gives -55.7, returned as -56. The lowest ratio it is called with, 1.5, gives -43.
    /// </summary>
    private int GetDualPaddingValue(float pScreenRatio)
    {
        Debug.Log("Received screen ratio: " + pScreenRatio);
        int value = 0;
        float screenMin = 1.77777f; //16:9, iPhone 6. Set these values on the dual scrollview.
        float screenMax = 2.16533f; //extra tall phones, iPhon XR.
        float widthMin = -50f; //Padding in iPhone 6
        float widthMax = -60f; //Padding in iPhone XR
                               // m = (valueAMax - valueAMin)/(valueBMax - valueBMin) (Slope of line by knowing minimum and maximum values)
        float m = (widthMax - widthMin) / (screenMax - screenMin);
        // b = valueAMin - (m * valueBMin) (b value of line by knowing m and minimum values)
        float b = (widthMin - (m * screenMin));
        Debug.Log("m: " + m);
        Debug.Log("b: " + b);
        // y = m * x + b (plug new value in our equation to get our new padding)
        value = Mathf.RoundToInt((m * pScreenRatio) + b);

        Debug.Log("Spacing: " + value);
        return value;
    }

    /// <summary>
    /// Treats every three buttons as one column and returns the share of the normalized scroll
    /// range per column step. For example, 12 buttons give 4 columns and 1/(4-1) ≈ 0.333. Exactly 3
    /// buttons divide by zero, which in float arithmetic gives positive infinity. Fewer than 3 give
    /// a negative result, for example -1 for 0 buttons.
    /// </summary>
    private float DetermineDualScrollAmount(int pAmount)
    {
        float columns = pAmount / 3f;
        return 1f / (columns - 1f);
    }

    /// <summary>
    /// pPrimary picks both the highlight field (top row when true, bottom row when false) and which
    /// outfit panel method receives the color. The previous box in the same row is reset before the
    /// clicked box is highlighted.
    /// </summary>
    public void ChangeOutfitColor(DollFeatureScriptableObject pDollEditFeature, DollButtonBox pButtonBox, bool pPrimary = true)
    {
        if (pPrimary)
        {
            if (_previousSelectedDualTop != null)
            {
                _previousSelectedDualTop.DoNormalSequence();
            }
            _previousSelectedDualTop = pButtonBox;
        }
        else
        {
            if (_previousSelectedDualBottom != null)
            {
                _previousSelectedDualBottom.DoNormalSequence();
            }
            _previousSelectedDualBottom = pButtonBox;
        }
        // Runs after the field swap, so clicking the box that is already selected leaves it
        // highlighted.
        pButtonBox.DoClickSequence();


        if (pDollEditFeature == null)
        {
            Debug.Log("Feature is null!");
        }

        if (pPrimary)
        {
            _outfitPanel.ChangeOutfitColorPrimary(pDollEditFeature);
        }
        else
        {
            _outfitPanel.ChangeOutfitColorSecondary(pDollEditFeature);
        }

    }

    /// <summary>
    /// Clears the dual rows before the base class clears its own buttons. The child counts are read
    /// before the loops because Destroy takes effect at the end of the frame. The children
    /// therefore stay in place, and GetChild(i) visits each one once. Each button's click listeners
    /// are removed before it is destroyed.
    /// </summary>
    public override void RemoveButtons()
    {
        int childCountTop = _dualTop.childCount;
        int childCountBottom = _dualBottom.childCount;

        for (int i = 0; i < childCountTop; i++)
        {
            GameObject button = _dualTop.GetChild(i).gameObject;
            DollButtonBox dollButtonBox = button.GetComponent<DollButtonBox>();
            if (dollButtonBox != null)
            {
                dollButtonBox.Button.GetComponent<DollEditButton>().onClick.RemoveAllListeners();
            }
            Destroy(button);
        }

        for (int i = 0; i < childCountBottom; i++)
        {
            GameObject button = _dualBottom.GetChild(i).gameObject;
            DollButtonBox dollButtonBox = button.GetComponent<DollButtonBox>();
            if (dollButtonBox != null)
            {
                dollButtonBox.Button.GetComponent<DollEditButton>().onClick.RemoveAllListeners();
            }
            Destroy(button);
        }

        base.RemoveButtons();
    }

    /// <summary>
    /// Hides the freckles and background sub-panels; Exit calls it so neither stays open for the
    /// next origin.
    /// </summary>
    public void CloseAdditionalPanels()
    {
        _frecklesTransparencyPanel.SetActive(false);
        _backgroundBlurPanel.SetActive(false);
    }

    /// <summary>
    /// Returns the panel to its default one-view state and saves scroll positions for the origin it
    /// served, then runs the base Exit.
    /// </summary>
    public override void Exit()
    {
        CloseAdditionalPanels();
        // Restores the default spacing of 55 that the spacing methods may have changed; the
        // padding they set is left as it is.
        _layoutOne.spacing = 55f;
        _layoutTwo.spacing = 55f;
        // Both counters return to 0, so the next builder indexes and counts from the start.
        _buttonCounter = 0;
        _buttonsOnTop = 0;
        _colorIconImage.sprite = _colorIconDefaultSprite;
        _buttonsScrollView.SetActive(true);
        _categoriesRow.SetActive(true);
        _colorText.SetActive(false);
        _dualColorView.SetActive(false);
        _oneColorView.SetActive(true);
        _isActive = false;

        // Copied into the inherited CurrentScrollAmount as well as into the per-origin field
        // below.
        CurrentScrollAmount = ScrollView.horizontalNormalizedPosition;
        Debug.Log("Scroll amount on leave: " + ScrollView.horizontalNormalizedPosition);

        //Save scroll prefs
        if (_originPanel is DollEyebrowsStylePanel)
        {
            _eyebrowsScrollPosition = ScrollView.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollNecklacePanel)
        {
            _necklaceScrollPosition = ScrollView.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollGlassesPanel)
        {
            _glassesScrollPosition = ScrollView.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollEarringsPanel)
        {
            _earringsScrollPosition = ScrollView.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollHairstylePanel)
        {
            // Hairstyle stores three positions because it may have used either view.
            _hairstyleScrollPosition = ScrollView.horizontalNormalizedPosition;
            _hairstyleScrollPositionTop = _dualTopScrollRect.horizontalNormalizedPosition;
            _hairstyleScrollPositionBottom = _dualBottomScrollRect.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollBeardsPanel)
        {
            _beardsScrollPosition = ScrollView.horizontalNormalizedPosition;
        }
        else if (_originPanel is DollOutfitPanel)
        {
            // A sweater origin also passes the outfit test above, so the narrower check sits
            // inside it and only the sweater fields are written.
            if (_originPanel is DollSweaterPanel)
            {
                _sweaterScrollPosition = ScrollView.horizontalNormalizedPosition;
                _sweaterScrollPositionTop = _dualTopScrollRect.horizontalNormalizedPosition;
                _sweaterScrollPositionBottom = _dualBottomScrollRect.horizontalNormalizedPosition;
            }
            else
            {
                _outfitScrollPosition = ScrollView.horizontalNormalizedPosition;
                _outfitScrollPositionTop = _dualTopScrollRect.horizontalNormalizedPosition;
                _outfitScrollPositionBottom = _dualBottomScrollRect.horizontalNormalizedPosition;
            }
        }

        base.Exit();
    }

    /// <summary>
    /// Waits until the end of the current frame, after the newly instantiated buttons have been
    /// laid out, then sets the normalized position so it applies to the content size the new
    /// buttons produce.
    /// </summary>
    private IEnumerator WaitBeforeFixingScrollNormal(float pScroll)
    {
        yield return new WaitForEndOfFrame();

        ScrollView.horizontalNormalizedPosition = pScroll;

        Debug.Log("Changed scroll amount on colors: " + ScrollView.horizontalNormalizedPosition);
    }

    /// <summary>
    /// Dual-row counterpart that sets each row's scroll rect separately; its log reports the
    /// single-view position.
    /// </summary>
    private IEnumerator WaitBeforeFixingScrollDual(float pScrollTop, float pScrollBot)
    {
        yield return new WaitForEndOfFrame();

        _dualTopScrollRect.horizontalNormalizedPosition = pScrollTop;
        _dualBottomScrollRect.horizontalNormalizedPosition = pScrollBot;

        Debug.Log("Changed scroll amount on colors: " + ScrollView.horizontalNormalizedPosition);
    }

}
