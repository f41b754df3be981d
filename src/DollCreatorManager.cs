/*
 * Runs the doll editor scene: it fills a shared doll asset from a saved or default doll, pushes
 * each feature into its edit panel, and later turns the edited doll back into IDs for saving.
 * Start picks the doll source, loads it, initializes the skin panel as the first current panel,
 * and shows the swipe tutorial once per install, tracked in PlayerPrefs. Saving takes two steps:
 * SaveDoll requests a screenshot, then SetDollScreenshot records its path and FinishSaveDoll
 * writes the doll and leaves for the doll list. Popups, blur and the Escape key share the
 * _isHomeActive flag, which blocks Escape while a blurred popup is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SuperBlur;

public class DollCreatorManager : MonoBehaviour
{
    [SerializeField] private Doll.Gender _startGender;
    [SerializeField] private DollScriptableObject _defaultDollMale;
    [SerializeField] private DollScriptableObject _defaultDollFemale;
    /// <summary>
    /// Chosen in Awake from _startGender and left null if the gender is neither Female nor Male.
    /// Start uses it only when no doll was selected before this scene.
    /// </summary>
    private DollScriptableObject _defaultDoll;

    [SerializeField] private DollSkinPanel _dollSkinPanel;
    [SerializeField] private DollEyesPanel _dollEyesPanel;
    [SerializeField] private DollEyelashesPanel _dollEyelashesPanel;
    [SerializeField] private DollEyebrowsStylePanel _dollEyebrowsStylePanel;
    [SerializeField] private DollMouthPanel _dollMouthPanel;
    [SerializeField] private DollFrecklesPanel _dollFrecklesPanel;
    [SerializeField] private DollBackgroundPanel _dollBackgroundPanel;
    [SerializeField] private DollGlassesPanel _dollGlassesPanel;
    [SerializeField] private DollNecklacePanel _dollNecklacePanel;
    [SerializeField] private DollEarringsPanel _dollEarringsPanel;
    [SerializeField] private DollFunFilterPanel _dollFunFilterPanel;
    [SerializeField] private DollOutfitPanel _dollOutfitPanel;
    [SerializeField] private DollSweaterPanel _dollSweaterPanel;
    [SerializeField] private DollHairstylePanel _dollHairstylePanel;
    [SerializeField] private DollMolesPanel _dollMolesPanel;
    [SerializeField] private DollBeardsPanel _dollBeardPanel;
    /// <summary>
    /// Working doll that the panels read and change. LoadDoll overwrites its fields, and
    /// FinishSaveDoll converts it back into a Doll made of IDs.
    /// </summary>
    [SerializeField] private DollScriptableObject _currentDoll;

    [SerializeField] private ScreenCapture _screenCapture;

    [SerializeField] private GameObject _popupsScreen;
    [SerializeField] private GameObject _saveInputPanel;
    [SerializeField] private GameObject _homePopup;
    [SerializeField] private Text _nameInput;

    [SerializeField] private GameObject _blurPanel;
    [SerializeField] private SuperBlurFast _superBlur;
    [SerializeField] private GameObject _overlayCanvas;

    [SerializeField] private Image _dollSaveImage;
    [SerializeField] private Sprite _dollSaveSelectedSprite;

    [SerializeField] private GameObject _fullTutorialScreen;
    [SerializeField] private Image _swipeTutorialImage;
    /// <summary>
    /// Both tutorial flags are true only when PlayerPrefs holds exactly "true" under their key, as
    /// read in Start.
    /// </summary>
    private bool _doneFullTutorial;
    private bool _doneColorTutorial;
    [SerializeField] private GameObject _colorTutorialScreen;
    /// <summary>
    /// Loop condition for FullTutorialCoroutine; EndFullTutorial clears it.
    /// </summary>
    private bool _doingFullTutorial;
    private Coroutine _fullTutorialCoroutine;

    [SerializeField] private Sprite _swipeTutorialSprite1;
    [SerializeField] private Sprite _swipeTutorialSprite2;

    [SerializeField] private InputField _saveInputField;

    private FileManager _fileManager;

    /// <summary>
    /// Holds whichever panel is being edited; ReloadPanel restarts this panel.
    /// </summary>
    private DollEditPanel _currentPanel;
    public DollEditPanel CurrentPanel { get { return _currentPanel; } set { _currentPanel = value; } }

    private bool _initialized;

    public DollScriptableObject CurrentDoll { get { return _currentDoll; } set { _currentDoll = value; } }

    public bool Initialized { get { return _initialized; } set { _initialized = value; } }

    public bool DoneColorTutorial { get { return _doneColorTutorial; } set { _doneColorTutorial = value; } }

    [SerializeField] private GameObject _colorButton;
    [SerializeField] private GameObject _sweatersButton;
    [SerializeField] private GameObject _beardsButton;

    private static DollCreatorManager _instance;
    //
    //   Singleton initialization
    //
    public static DollCreatorManager Instance
    {
        // Returns the cached manager if there is one, else the first one found in the scene, else
        // a new GameObject with a fresh manager whose serialized references are all unset.
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<DollCreatorManager>();
                if (_instance == null)
                {
                    var managerObject = new GameObject("CreatorManager");
                    _instance = managerObject.AddComponent<DollCreatorManager>();

                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Awake runs before Start, so _defaultDoll is ready when Start falls back to it.
    /// </summary>
    private void Awake()
    {
        if (_startGender == Doll.Gender.Female)
            _defaultDoll = _defaultDollFemale;
        if (_startGender == Doll.Gender.Male)
            _defaultDoll = _defaultDollMale;
    }

    private void Start()
    {
        //
        //   Singleton initialization
        //
        if (_instance != null && _instance != this)
        {
            // Start never assigns _instance itself, so a copy is destroyed only when Instance
            // already points at another manager. The early return skips all loading for that copy.
            Destroy(this.gameObject);
            return;
        }
        // Resets the blur and, through RestoreActive, enables Escape 0.2 s later.
        RemoveBlur();

        _fileManager = gameObject.GetComponent<FileManager>();

        // The skin panel is the starting panel. It is initialized only after LoadDoll has filled
        // the doll it shows.
        _currentPanel = FindObjectOfType<DollSkinPanel>();

        var doll_from_creator = DollifyManager.Instance.SelectedDoll;

        // A doll chosen before this scene is edited directly. Otherwise the gender default is
        // converted to a Doll, so both paths go through the same ID lookup in LoadDoll.
        if (DollifyManager.Instance.SelectedDoll != null)
        {
            Debug.Log("Loading dollify manager doll");
            LoadDoll(DollifyManager.Instance.SelectedDoll);
        }
        else
        {
            Debug.Log("Loading default doll");
            LoadDoll(DollifyManager.Instance.ConvertDollFromScriptable(_defaultDoll));
        }
        Debug.Log("Added manager current panel: " + _currentPanel);
        _currentPanel.Initialize();

        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run lands in
        // the else branch. Any stored text other than "true" also counts as not done.
        var done_full_tutorial = PlayerPrefs.GetString("DoneFullTutorial");
        if (done_full_tutorial != null && done_full_tutorial != "")
        {
            if (done_full_tutorial == "true")
                _doneFullTutorial = true;
            else
                _doneFullTutorial = false;
        }
        else
            _doneFullTutorial = false;

        var done_color_tutorial = PlayerPrefs.GetString("DoneColorTutorial");
        if (done_color_tutorial != null && done_color_tutorial != "")
        {
            if (done_color_tutorial == "true")
                _doneColorTutorial = true;
            else
                _doneColorTutorial = false;
        }
        else
            _doneColorTutorial = false;

        // Only the full tutorial opens here; the colour tutorial is shown by OpenColorTutorial.
        if (!_doneFullTutorial)
            OpenFullTutorial();

        Debug.Log("Loaded doll gender: " + _currentDoll.DollGender.ToString());
    }

    private void OpenFullTutorial()
    {
        // The flag is saved as soon as the tutorial opens. It therefore does not come back on a
        // later launch, even if the player leaves before EndFullTutorial.
        _fullTutorialScreen.SetActive(true);
        _fullTutorialCoroutine = StartCoroutine(FullTutorialCoroutine());
        _doneFullTutorial = true;

        PlayerPrefs.SetString("DoneFullTutorial", "true");
    }

    /// <summary>
    /// Swaps the swipe image between two sprites every second, a two-second cycle. The flag is
    /// checked only after both waits, which is why EndFullTutorial also stops the coroutine to halt
    /// it at once.
    /// </summary>
    private IEnumerator FullTutorialCoroutine()
    {
        _doingFullTutorial = true;
        while (_doingFullTutorial)
        {
            _swipeTutorialImage.sprite = _swipeTutorialSprite1;
            yield return new WaitForSeconds(1f);
            _swipeTutorialImage.sprite = _swipeTutorialSprite2;
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    public void EndFullTutorial()
    {
        _doingFullTutorial = false;
        _fullTutorialScreen.SetActive(false);
        StopCoroutine(_fullTutorialCoroutine);
    }

    /// <summary>
    /// Marks and saves the colour tutorial as done when it is shown, not when it is closed;
    /// EndColorTutorial only hides the screen.
    /// </summary>
    public void OpenColorTutorial()
    {
        _colorTutorialScreen.SetActive(true);
        DoneColorTutorial = true;

        PlayerPrefs.SetString("DoneColorTutorial", "true");
    }

    public void EndColorTutorial()
    {
        _colorTutorialScreen.SetActive(false);
    }

    /// <summary>
    /// Works in two passes. First, the panel that owns each feature turns its saved ID into an
    /// asset, which is stored on _currentDoll. Then every asset is pushed back into its panel. The
    /// first pass must finish before the second, because the second reads only _currentDoll. Plain
    /// values such as moles and the background transform are copied as they are.
    /// </summary>
    private void LoadDoll(Doll pDoll)
    {
        // Allows Escape to open the home popup once a doll is loaded.
        _isHomeActive = true;
        Debug.Log("Loading doll: " + pDoll);
        Debug.Log("Doll ID: " + pDoll.Id);
        Debug.Log("Doll name: " + pDoll.DollName);
        Debug.Log("Loading doll is using custom background? " + pDoll.UsingCustomBackground);

        _currentDoll.Id = pDoll.Id;
        _currentDoll.DollGender = pDoll.DollGender;
        // Hides the beard button for female dolls and shows it for male dolls; any other gender
        // leaves it as it was.
        if (_currentDoll.DollGender == Doll.Gender.Female)
            _beardsButton.SetActive(false);
        if (_currentDoll.DollGender == Doll.Gender.Male)
            _beardsButton.SetActive(true);
        _currentDoll.DollName = pDoll.DollName;
        _currentDoll.Picture = pDoll.Picture;
        _currentDoll.Skin = (SkinScriptableObject)_dollSkinPanel.GetFeatureFromID(pDoll.SkinID);
        _currentDoll.Eyes = (EyesScriptableObject)_dollEyesPanel.GetFeatureFromID(pDoll.EyesID);
        _currentDoll.Eyelashes = (EyelashesScriptableObject)_dollEyelashesPanel.GetFeatureFromID(pDoll.EyelashesID);
        _currentDoll.EyebrowsStyle = (EyebrowsStyleScriptableObject)_dollEyebrowsStylePanel.GetFeatureFromID(pDoll.EyebrowsStyleID);
        _currentDoll.EyebrowsColor = _dollEyebrowsStylePanel.GetEyebrowsColorFromID(pDoll.EyebrowsColorID);
        Debug.Log("Eyebrows color on current doll: " + _currentDoll.EyebrowsColor);
        _currentDoll.Hairstyle = (HairstyleScriptableObject)_dollHairstylePanel.GetFeatureFromID(pDoll.HairstyleID);
        _currentDoll.HairstyleColor = _dollHairstylePanel.GetHairstyleColorFromID(pDoll.HairstyleColorID);
        _currentDoll.Mouth = (MouthScriptableObject)_dollMouthPanel.GetFeatureFromID(pDoll.MouthID);
        _currentDoll.Freckles = (FrecklesScriptableObject)_dollFrecklesPanel.GetFeatureFromID(pDoll.FrecklesID);
        _currentDoll.Background = (BackgroundScriptableObject)_dollBackgroundPanel.GetFeatureFromID(pDoll.BackgroundID);
        _currentDoll.Glasses = (GlassesScriptableObject)_dollGlassesPanel.GetFeatureFromID(pDoll.GlassesID);
        _currentDoll.Necklace = (NecklaceScriptableObject)_dollNecklacePanel.GetFeatureFromID(pDoll.NecklaceID);
        _currentDoll.Earrings = (EarringsScriptableObject)_dollEarringsPanel.GetFeatureFromID(pDoll.EarringsID);
        _currentDoll.FunFilter = (FunFilterScriptableObject)_dollFunFilterPanel.GetFeatureFromID(pDoll.FunFilterID);
        _currentDoll.HatColor = _dollHairstylePanel.GetHatColorFromID(pDoll.HatColorID);

        Debug.Log("Finding outfit: " + pDoll.OutfitID);
        _currentDoll.Outfit = (OutfitScriptableObject)_dollOutfitPanel.GetFeatureFromID(pDoll.OutfitID);
        Debug.Log("Got outfit: " + _currentDoll.Outfit);

        Debug.Log("Finding outfit color: " + pDoll.OutfitColorID);
        _currentDoll.OutfitColor = _dollOutfitPanel.GetOutfitColorFromID(pDoll.OutfitColorID);
        _currentDoll.SecondaryOutfitColor = _dollOutfitPanel.GetOutfitColorFromID(pDoll.SecondaryOutfitColorID);

        // Sweaters are looked up as OutfitScriptableObject, and their colours come from the
        // sweater panel's outfit colour lookup.
        _currentDoll.Sweater = (OutfitScriptableObject)_dollSweaterPanel.GetFeatureFromID(pDoll.SweaterID);
        _currentDoll.SweaterColor = _dollSweaterPanel.GetOutfitColorFromID(pDoll.SweaterColorID);
        _currentDoll.SecondarySweaterColor = _dollSweaterPanel.GetOutfitColorFromID(pDoll.SecondarySweaterColorID);

        _currentDoll.Moles = pDoll.Moles;
        _currentDoll.NecklaceBelow = pDoll.NecklaceBelow;
        _currentDoll.FrecklesMaskActive = pDoll.FrecklesMaskActive;
        _currentDoll.FrecklesTransparency = pDoll.FrecklesTransparency;
        _currentDoll.FrecklesMaskTransparency = pDoll.FrecklesMaskTransparency;
        _currentDoll.UsingCustomBackground = pDoll.UsingCustomBackground;
        _currentDoll.CustomBackgroundPath = pDoll.CustomBackgroundPath;
        _currentDoll.CustomBackgroundPosition = pDoll.CustomBackgroundPosition;
        _currentDoll.CustomBackgroundScale = pDoll.CustomBackgroundScale;
        _currentDoll.BackgroundBlur = pDoll.BackgroundBlur;
        _currentDoll.BackgroundRotation = pDoll.BackgroundRotation;
        _currentDoll.CustomBackgroundSizeDelta = pDoll.CustomBackgroundSizeDelta;

        _currentDoll.Beard = (BeardScriptableObject)_dollBeardPanel.GetFeatureFromID(pDoll.BeardID);
        Debug.Log("Beard color ID: " + pDoll.BeardColorID);
        _currentDoll.BeardColor = _dollBeardPanel.GetBeardColorFromID(pDoll.BeardColorID);

        // Second pass: from here on, each panel receives the asset resolved above.
        _dollSkinPanel.LoadFeature(_currentDoll.Skin);

        _dollEyesPanel.LoadFeature(_currentDoll.Eyes);
        _dollEyelashesPanel.LoadFeature(_currentDoll.Eyelashes);
        _dollEyebrowsStylePanel.LoadFeature(_currentDoll.EyebrowsStyle);
        _dollEyebrowsStylePanel.ChangeEyebrowsColor(_currentDoll.EyebrowsColor);
        _dollMouthPanel.LoadFeature(_currentDoll.Mouth);
        _dollFrecklesPanel.LoadFeature(_currentDoll.Freckles);
        _dollBackgroundPanel.LoadFeature(_currentDoll.Background);
        _dollBackgroundPanel.SetBackgroundBlur(_currentDoll.BackgroundBlur);
        _dollBackgroundPanel.SetBackgroundRotation(_currentDoll.BackgroundRotation);
        _dollGlassesPanel.LoadFeature(_currentDoll.Glasses);
        _dollNecklacePanel.LoadFeature(_currentDoll.Necklace);
        _dollEarringsPanel.LoadFeature(_currentDoll.Earrings);
        _dollFunFilterPanel.LoadFeature(_currentDoll.FunFilter);

        Debug.Log("Sending outfit to doll");
        _dollOutfitPanel.LoadFeature(_currentDoll.Outfit);
        // OutfitColor is sent both as the general colour and as the primary colour; the secondary
        // colour is sent separately.
        _dollOutfitPanel.ChangeOutfitColor(_currentDoll.OutfitColor);
        _dollOutfitPanel.ChangeOutfitColorPrimary(_currentDoll.OutfitColor);
        _dollOutfitPanel.ChangeOutfitColorSecondary(_currentDoll.SecondaryOutfitColor);

        _dollHairstylePanel.LoadFeature(_currentDoll.Hairstyle);
        _dollHairstylePanel.ChangeHairstyleColor(_currentDoll.HairstyleColor);
        // Runs only after both the earrings and the hairstyle have been loaded into their panels.
        FixEarrings();

        // Moles are optional; when they are null, the moles panel is not touched.
        if (_currentDoll.Moles != null)
        {
            _dollMolesPanel.LoadMoles(_currentDoll.Moles);
        }

        _dollBeardPanel.LoadFeature(_currentDoll.Beard);
        _dollBeardPanel.ChangeBeardColor(_currentDoll.BeardColor);

        // Sweater, sweater colour and hat colour may be null, and are then skipped. The secondary
        // sweater colour is applied only together with a primary sweater colour.
        if (_currentDoll.Sweater != null)
        {
            _dollSweaterPanel.LoadFeature(_currentDoll.Sweater);
        }
        if (_currentDoll.SweaterColor != null)
        {
            _dollSweaterPanel.ChangeOutfitColor(_currentDoll.SweaterColor);
            _dollSweaterPanel.ChangeOutfitColorPrimary(_currentDoll.SweaterColor);
            _dollSweaterPanel.ChangeOutfitColorSecondary(_currentDoll.SecondarySweaterColor);
        }

        Debug.Log("Outfit: " + _currentDoll.Outfit);

        if (_currentDoll.HatColor != null)
        {
            _dollHairstylePanel.ChangeHatColor(_currentDoll.HatColor);
        }
    }

    /// <summary>
    /// Reads CurrentDoll.Skin, so its checks use the skin already set on the doll. Eyebrow and
    /// mouth colours are fixed only when they don't match that skin, while moles are always passed
    /// to their panel's fix.
    /// </summary>
    public void FixColors()
    {
        FixEyebrowColors();
        FixMouthColor();
        FixMolesColor();
    }

    private void FixEyebrowColors()
    {
        Debug.Log("Current doll skin: " + CurrentDoll.Skin);
        Debug.Log("Current eyebrows color: " + CurrentDoll.EyebrowsColor);
        // The eyebrow colour asset carries its own list of suitable skins. When the current skin
        // is not in that list, the panel's FixEyebrowsColor is called.
        if (!CheckColorSkinCompatibility(CurrentDoll.EyebrowsColor.CompatibleSkins))
            _dollEyebrowsStylePanel.FixEyebrowsColor();
    }

    private void FixMouthColor()
    {
        // The mouth asset carries its own list of suitable skins, checked the same way as the
        // eyebrow colour's list.
        if (!CheckColorSkinCompatibility(CurrentDoll.Mouth.CompatibleSkins))
            _dollMouthPanel.FixMouthColor();
    }

    private void FixMolesColor()
    {
        _dollMolesPanel.FixMolesColor();
    }

    public void FixEarrings()
    {
        _dollEarringsPanel.FixEarrings();
    }

    /// <summary>
    /// Returns true only if CurrentDoll.Skin is one of the given skins. An empty array returns
    /// false, so a colour with no listed skins counts as incompatible. Setting i to Length ends the
    /// loop at the first match: with [A, B] and skin B, the match is found at i = 1 and the loop
    /// stops there.
    /// </summary>
    private bool CheckColorSkinCompatibility(SkinScriptableObject[] compatibleSkins)
    {
        var compatibility = false;
        if (compatibleSkins.Length > 0)
        {
            for (int i = 0; i < compatibleSkins.Length; i++)
            {
                if (compatibleSkins[i] == CurrentDoll.Skin)
                {
                    compatibility = true;
                    i = compatibleSkins.Length;
                }
            }
        }
        return compatibility;
    }

    /// <summary>
    /// Calling Exit and then Initialize makes the current panel rebuild itself. ClosePremiumScreen
    /// calls this when the premium screen reports true.
    /// </summary>
    public void ReloadPanel()
    {
        _currentPanel.Exit();
        _currentPanel.Initialize();
    }

    /// <summary>
    /// Hides every popup layer, the premium screen and the overlay, and stops the stored keyboard
    /// wait coroutine if there is one. Escape comes back 0.2 s later through RemoveBlur.
    /// </summary>
    public void ClosePopups()
    {
        RemoveBlur();
        if (_waitForKeyboardCoroutine != null)
        {
            StopCoroutine(_waitForKeyboardCoroutine);
        }
        _saveInputPanel.SetActive(false);
        _homePopup.SetActive(false);
        _popupsScreen.SetActive(false);
        PremiumManager.Instance.Hide();
        _overlayCanvas.SetActive(false);
    }

    /// <summary>
    /// DoBlur clears _isHomeActive, so Escape cannot reopen the popup while it is showing. The save
    /// panel and premium screen are hidden so that only the home popup shows.
    /// </summary>
    public void OpenHomePopup()
    {
        DoBlur();
        _overlayCanvas.SetActive(true);
        _popupsScreen.SetActive(true);
        _saveInputPanel.SetActive(false);
        PremiumManager.Instance.Hide();
        _homePopup.SetActive(true);
    }

    /// <summary>
    /// Ends the background gestures before the scene change, then loads the doll list scene.
    /// </summary>
    public void ExitCreator()
    {
        FindObjectOfType<BackgroundInput>().EndGestures();
        LoadingController.Instance.LoadScene("DollList", null);
    }

    /// <summary>
    /// A doll that already has a name is saved at once. Otherwise the name field is shown and
    /// focused, and saving waits for the player to finish editing.
    /// </summary>
    public void OpenSavePanel()
    {
        _homePopup.SetActive(false);
        if (_currentDoll.DollName != null && _currentDoll.DollName != "")
        {
            SaveDoll();
        }
        else
        {
            DoBlur();
            _overlayCanvas.SetActive(true);
            _popupsScreen.SetActive(true);
            PremiumManager.Instance.Hide();
            _saveInputPanel.SetActive(true);
            _saveInputField.ActivateInputField();
            _saveInputField.Select();
            // Listeners are cleared first so that repeated opens do not add OnEditNameEnded more
            // than once, which would save several times per edit.
            _saveInputField.onEndEdit.RemoveAllListeners();
            _saveInputField.onEndEdit.AddListener(OnEditNameEnded);
        }
    }

    /// <summary>
    /// An empty field does nothing and leaves the panel open. The name itself is read from
    /// _nameInput in SaveDoll.
    /// </summary>
    void OnEditNameEnded(string arg0)
    {
        if (_saveInputField.text != "")
        {
            SaveDoll();
        }
    }

    TouchScreenKeyboard _keyboard;

    /// <summary>
    /// Starts the save: it gives a new doll a GUID, takes the name from _nameInput when it holds
    /// text, and asks the screen capture for a picture keyed by the ID. Nothing is written here;
    /// SetDollScreenshot receives the picture path and finishes the save.
    /// </summary>
    public void SaveDoll()
    {
        Debug.Log("Doll save ID: " + _currentDoll.Id);

        _dollSaveImage.sprite = _dollSaveSelectedSprite;

        // An existing ID is kept, so a loaded doll is saved under the ID it was loaded with.
        if (_currentDoll.Id == "" || _currentDoll.Id == null)
        {
            _currentDoll.Id = System.Guid.NewGuid().ToString();
            Debug.Log("Created new ID for doll: " + _currentDoll.Id);
        }

        if (_nameInput.text != null && _nameInput.text != "")
            _currentDoll.DollName = _nameInput.text;


        _screenCapture.TakeScreenshot(_currentDoll.Id, 
            _dollOutfitPanel.CurrentOutfitOrder, 
            _dollHairstylePanel.PlacingGlassesBehindStill);
        Debug.Log("Pressed save button");
    }

    /// <summary>
    /// Stores the picture path on the doll and completes the save started in SaveDoll.
    /// </summary>
    public void SetDollScreenshot(string pPicturePath)
    {
        _currentDoll.Picture = pPicturePath;
        Debug.Log("Doll path on Doll object: " + _currentDoll.Picture);
        FinishSaveDoll();
    }

    /// <summary>
    /// Every feature passed here is read through .ScriptableID. A null sweater, sweater colour or
    /// hat colour, which LoadDoll allows, is saved as an empty ID; any other null feature throws,
    /// and then the doll is not saved.
    /// </summary>
    private void FinishSaveDoll()
    {
        Debug.Log("FINISH SAVE DOLL");
        Debug.Log("Finish save doll... id? " + _currentDoll.Id);
        if (_currentDoll.Moles != null)
        {
            Debug.Log("Moles in current doll: " + _currentDoll.Moles.Length);
        }

        Debug.Log("Current doll is using custom background? " + _currentDoll.UsingCustomBackground);
        Debug.Log("Current doll background position: " + _currentDoll.CustomBackgroundPosition);
        Debug.Log("Current doll background scale: " + _currentDoll.CustomBackgroundScale);

        Debug.Log("Current outfit: " + _currentDoll.Outfit.ScriptableID);
        Debug.Log("Current outfit color: " + _currentDoll.OutfitColor.ScriptableID);

        Debug.Log("Sweater null? " + (_currentDoll.Sweater == null));
        Debug.Log("Sweater color null? " + (_currentDoll.SweaterColor == null));

        // The argument order must match the Doll constructor. Here the custom background scale
        // comes before its position, the reverse of the order LoadDoll copies them in. The
        // secondary sweater colour is also saved as an empty ID when it is null.
        Doll doll = new Doll(_currentDoll.DollGender,
            _currentDoll.Id,
            _currentDoll.DollName,
            _currentDoll.Picture,
            _currentDoll.Skin.ScriptableID,
            _currentDoll.Eyes.ScriptableID,
            _currentDoll.Eyelashes.ScriptableID,
            _currentDoll.EyebrowsStyle.ScriptableID,
            _currentDoll.EyebrowsColor.ScriptableID,
            _currentDoll.Mouth.ScriptableID,
            _currentDoll.Hairstyle.ScriptableID,
            _currentDoll.HairstyleColor.ScriptableID,
            _currentDoll.Outfit.ScriptableID,
            _currentDoll.OutfitColor.ScriptableID,
            _currentDoll.Sweater != null ? _currentDoll.Sweater.ScriptableID : "",
            _currentDoll.SweaterColor != null ? _currentDoll.SweaterColor.ScriptableID : "",
            _currentDoll.Freckles.ScriptableID,
            _currentDoll.Glasses.ScriptableID,
            _currentDoll.Necklace.ScriptableID,
            _currentDoll.Earrings.ScriptableID,
            _currentDoll.FunFilter.ScriptableID,
            _currentDoll.Background.ScriptableID,
            _currentDoll.NecklaceBelow,
            _currentDoll.Moles,
            _currentDoll.FrecklesMaskActive,
            _currentDoll.FrecklesTransparency,
            _currentDoll.FrecklesMaskTransparency,
            _currentDoll.UsingCustomBackground,
            _currentDoll.CustomBackgroundPath,
            _currentDoll.CustomBackgroundScale,
            _currentDoll.CustomBackgroundPosition,
            _currentDoll.BackgroundBlur,
            _currentDoll.BackgroundRotation,
            _currentDoll.CustomBackgroundSizeDelta,
            _currentDoll.Beard.ScriptableID,
            _currentDoll.BeardColor.ScriptableID,
            _currentDoll.SecondaryOutfitColor.ScriptableID,
            _currentDoll.SecondarySweaterColor != null ? _currentDoll.SecondarySweaterColor.ScriptableID : "",
            _currentDoll.HatColor != null ? _currentDoll.HatColor.ScriptableID : "");

        if (doll == null)
        {
            Debug.Log("doll to save null");
        }
        FileManager.Instance.SaveDoll(doll);
        Debug.Log("Saved doll!");
        // DoneSave is set only after FileManager has been given the doll; ExitCreator then leaves
        // for the doll list.
        PlayerPrefs.SetInt("DoneSave", 1);

        ExitCreator();
    }

    /// <summary>
    /// Turns the blur on for popups and blocks Escape until the delay that follows RemoveBlur ends.
    /// </summary>
    public void DoBlur()
    {
        _isHomeActive = false;
        _superBlur.interpolation = .75f;
        _superBlur.downsample = 1;
        _superBlur.iterations = 2;
    }

    /// <summary>
    /// Zeroing interpolation, downsample and iterations turns the blur off. Escape is re-enabled
    /// 0.2 s later by RestoreActive.
    /// </summary>
    public void RemoveBlur()
    {
        StartCoroutine(RestoreActive());
        _superBlur.interpolation = 0f;
        _superBlur.downsample = 0;
        _superBlur.iterations = 0;
    }

    IEnumerator RestoreActive()
    {
        yield return new WaitForSeconds(.2f);
        _isHomeActive = true;
    }

    /// <summary>
    /// Hides the popup screen but keeps the overlay and the blur; ClosePremiumScreen is passed to
    /// PremiumManager as its close callback.
    /// </summary>
    public void OpenPremiumScreen()
    {
        DoBlur();
        _overlayCanvas.SetActive(true);
        _popupsScreen.SetActive(false);
        PremiumManager.Instance.Show(ClosePremiumScreen);
    }

    /// <summary>
    /// A true result also reloads the current panel so that it is rebuilt.
    /// </summary>
    public void ClosePremiumScreen(bool pResult)
    {
        RemoveBlur();
        _popupsScreen.SetActive(false);
        _overlayCanvas.SetActive(false);
        if (pResult)
        {
            ReloadPanel();
        }
    }

    /// <summary>
    /// True while the editor is in front; DoBlur clears it while a blurred popup is open.
    /// </summary>
    bool _isHomeActive;

    void Update()
    {
        // In Unity, Escape is also the Android back button. It opens the home popup only when no
        // blurred popup is up.
        if (Input.GetKeyDown(KeyCode.Escape) && _isHomeActive)
        {
            OpenHomePopup();
        }
    }

    Coroutine _waitForKeyboardCoroutine;
}
