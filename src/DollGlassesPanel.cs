/*
 * Drives the glasses section of the doll editor. Awake loads every glasses type from Resources.
 * AddButtons builds one button per type that has an object for the current doll's gender, and a
 * click reaches DoTask, which stores the chosen variant on the doll. LoadFeature applies a
 * variant: it picks the female or male set of four image layers and fills them with sprites from
 * Resources or, for male dolls, the glasses asset bundle, and ChangeGlasses then shows each layer
 * that got a sprite. Initialize and Exit widen and then restore the spacing of the two button
 * rows, and each override ends by calling the base panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DollGlassesPanel : DollEditPanel
{
    #region Variables
    #region Unity Objects
    [SerializeField]
    private GameObject _femaleLayers;
    [SerializeField]
    private Image _femaleGlassesImage,
                _femaleSoftlightImage,
                _femaleLinearlightImage,
                _femaleMultiplyImage;
    [SerializeField]
    private GameObject _maleLayers;

    [SerializeField]
    private Image _maleGlassesImage,
                _maleSoftlightImage,
                _maleLinearlightImage,
                _maleMultiplyImage;


    #endregion


    #region Unity Objects
    /// <summary>
    /// These point at either the female or the male image set, chosen in LoadFeature; they stay
    /// null until LoadFeature has run once, and ChangeGlasses writes through them.
    /// </summary>
    private Image _glassesImage,
        _softlightImage,
        _linearlightImage,
        _multiplyImage;
    #endregion

    #region Class Objects
    private GlassesTypeScriptableObject[] _glassesList;
    #endregion

    #region Private Values
    /// <summary>
    /// Assigned only in LoadFeature, so the male sprite paths in AddButtons rely on LoadFeature
    /// having run first.
    /// </summary>
    private AssetBundle _glassesAssetBundle;
    #endregion

    #region Constants
    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Glasses/GlassesTypes";
    #endregion
    #endregion
    #region Properties
    public GlassesTypeScriptableObject CurrentGlassesType { get; set; }
    #endregion

    #region Inherited Methods
    public override void Awake()
    {
        Debug.Log("AWAKEN GLASSES PANEL");
        base.Awake();

        //Load glasses into array of Glasses Types
        _glassesList = Resources.LoadAll<GlassesTypeScriptableObject>(RESOURCES_FOLDER_PATH);

        for (int i = 0; i < _glassesList.Length; i++)
        {
            // Runs SetObjectsStrings once on every variant of every type, so it has been applied
            // before AddButtons and LoadFeature read the variants' sprite strings.
            for (int j = 0; j < _glassesList[i].Glasses.Length; j++)
            {
                _glassesList[i].Glasses[j].SetObjectsStrings();
            }
        }
    }

    public override void Initialize()
    {
        //Set current Doll feature
        _currentSelectedDollFeature = Manager.CurrentDoll.Glasses;

        //Start scroller's movement
        _scrolling.DoCheck = true;

        //Set right Hiarchies paddings (it's depending on the HUD button's height)
        _layoutOne.spacing = 160f;
        // The rows use 160 spacing while this panel is open; Exit sets them back to 55.
        _layoutTwo.spacing = 160f;

        //Call parent's initialization
        base.Initialize();

    }

    public override void SetCurrentSelectedDollFeature()
    {
        //Set current Doll feature
        _currentSelectedDollFeature = Manager.CurrentDoll.Glasses;

        //Call parent's set Doll feature
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        // Buttons fill the two rows in blocks of _itemsPerScreen. With _itemsPerScreen = 3,
        // buttons 0-2 go to row one, 3-5 to row two and 6-8 to row one again; buttonNumber counts
        // only the buttons actually created.
        int buttonsInLayout = 0;
        bool layoutOne = true;
        int buttonNumber = 0;
        for (int i = 0; i < _glassesList.Length; i++)
        {
            bool rightGender = false;
            // A type gets a button only if it has an object for the doll's gender, so i (type
            // index) and buttonNumber (button index) can differ.
            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _glassesList[i].FemaleObject
                || DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _glassesList[i].MaleObject)
            {
                rightGender = true;
            }
           
            if(rightGender){
                //Create Glasses button
                Debug.Log("Adding glasses " + i + ": " + _glassesList[i].Name);
                Debug.Log("Checking glass: " + _glassesList[0]);
                Debug.Log("First sprite: " + _glassesList[i].Glasses[0].GlassesSprite);
                // Indexing the new button by buttonNumber works only if _panelButtonObjects held
                // no entries when this method began.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (layoutOne)
                {
                    _panelButtonObjects[buttonNumber].transform.SetParent(_viewportContentTransformOne, false);
                    // _buttonsOnTop counts only the buttons placed in row one.
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[buttonNumber].transform.SetParent(_viewportContentTransformTwo, false);
                }

                //Set button size
                _panelButtonObjects[buttonNumber].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 200f);

                //Set glasses objects
                var buttonBoxScript = _panelButtonObjects[buttonNumber].GetComponent<DollButtonBox>();
                buttonBoxScript.Initialize(DollButtonBox.ShadowType.four);
                var buttonObject = buttonBoxScript.Button;
                var buttonImage = buttonBoxScript.ButtonImage;

                // Female dolls, and the first type for either gender, take the button sprite from
                // Resources. Male dolls take every other type's sprite from the asset bundle.
                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female || i == 0)
                {
                    Debug.Log("i = 0? " + (i == 0));
                    buttonImage.sprite = Resources.Load<Sprite>(_glassesList[i].Glasses[0].GlassesSprite);
                }
                else
                {
                    buttonImage.sprite = _glassesAssetBundle.LoadAsset<Sprite>(_glassesList[i].Glasses[0].GlassesSprite);
                }
                buttonImage.preserveAspect = true;
                // Male sprites loaded from the bundle are drawn at 1.5 times their normal scale.
                if(DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && i > 0){
                    buttonImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }

                //Create listener for the button
                var buttonScript = buttonObject.GetComponent<DollEditButton>();
                // Each button stands for the first variant, Glasses[0], of its type.
                buttonScript.DollEditFeature = _glassesList[i].Glasses[0];

                //Premium
                if (_glassesList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium)
                    {
                        // The delegate reads buttonScript.DollEditFeature when it is clicked, not
                        // when it is added, so a later change to that property changes what gets
                        // applied.
                        buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                    }
                    else
                    {
                        // A premium type shown to a non-premium user gets the premium icon, and
                        // clicking it opens the premium screen instead of applying the glasses.
                        buttonBoxScript.EnablePremiumIcon();
                        buttonScript.onClick.AddListener(delegate { OpenPremiumScreen(); });
                    }
                }
                else
                {
                    buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                }

                
                

                //Make sure only item per screen goes into a layout
                buttonsInLayout += 1;
                // If _itemsPerScreen is zero or negative, the counter never equals it after being
                // incremented, so every button stays in row one.
                if (buttonsInLayout == _itemsPerScreen)
                {
                    buttonsInLayout = 0;
                    if (layoutOne)
                    {
                        layoutOne = false;
                    }
                    else
                    {
                        layoutOne = true;
                    }
                }
                buttonNumber++;
            }
        }
        base.AddButtons();

    }

    /// <summary>
    /// Stores the variant on the doll before the base call. The cast throws if the feature is not a
    /// GlassesScriptableObject.
    /// </summary>
    public override void DoTask(DollFeatureScriptableObject pGlassesObject)
    {
        //Save choice into user settings
        Manager.CurrentDoll.Glasses = (GlassesScriptableObject)pGlassesObject;
        base.DoTask(pGlassesObject);
    }

    /// <summary>
    /// Linear search over every variant of every type; it returns the first variant whose
    /// ScriptableID matches, or null if none does.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        //Set default value returned
        GlassesScriptableObject glassesToReturn = null;

        //Go through the arrays of Glasses Types
        for (int i = 0; i < _glassesList.Length; i++)
        {
            //Go through the current Glasses Type Glasses array
            for (int j = 0; j < _glassesList[i].Glasses.Length; j++)
            {
                //See if it is equal to the ScriptableID
                if (_glassesList[i].Glasses[j].ScriptableID.Equals(pScriptableID))
                {
                    //If it is, set glassesToReturn
                    glassesToReturn = _glassesList[i].Glasses[j];

                    //Break the loop
                    j = _glassesList[i].Glasses.Length;
                    // Setting j and i past their limits, together with break, ends both loops at
                    // the first match.
                    i = _glassesList.Length;
                    break;
                }
            }
        }

        //Return glassesToReturn (null if ScriptableID wasn't found)
        return glassesToReturn;
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        //If asset bundle for glasses haven't been loaded, load it
        if (_glassesAssetBundle == null)
        {
            // The bundle is fetched once and then reused by LoadFeature and by the male path in
            // AddButtons.
            _glassesAssetBundle = AssetBundleManager.Instance.GetAssetBundle(AssetBundleManager.AssetBundleType.Glasses);
        }

        //Set glasses SO
        GlassesScriptableObject glassesObject = (GlassesScriptableObject)pFeature;

        // Updates CurrentGlassesType to the type that holds this variant before the variant is
        // stored on the doll.
        FindGlassesType(glassesObject);
        Manager.CurrentDoll.Glasses = glassesObject;

        Debug.Log("Glass object: " + glassesObject);
        Debug.Log("Glass sprite: " + glassesObject.GlassesSprite);
        //Set the correct objects;
        Sprite glassesSprite = Resources.Load<Sprite>(glassesObject.GlassesSprite);
        Sprite softlightSprite = Resources.Load<Sprite>(glassesObject.SoftlightSprite);
        Sprite linearlightSprite = Resources.Load<Sprite>(glassesObject.LinearlightSprite);
        Sprite multiplySprite = Resources.Load<Sprite>(glassesObject.MultiplySprite);
        //If gender is Female:
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _femaleLayers.SetActive(true);
            _maleLayers.SetActive(false);
            _glassesImage = _femaleGlassesImage;
            _softlightImage = _femaleSoftlightImage;
            _linearlightImage = _femaleLinearlightImage;
            _multiplyImage = _femaleMultiplyImage;
        }
        else
        {
            _femaleLayers.SetActive(false);
            _maleLayers.SetActive(true);
            _glassesImage = _maleGlassesImage;
            _softlightImage = _maleSoftlightImage;
            _linearlightImage = _maleLinearlightImage;
            _multiplyImage = _maleMultiplyImage;
            // For male dolls, every variant except the one whose asset name is "0_glasses"
            // replaces the four Resources sprites with sprites of the same names from the asset
            // bundle.
            if (glassesObject.name != "0_glasses")
            {
                glassesSprite = _glassesAssetBundle.LoadAsset<Sprite>(glassesObject.GlassesSprite);
                softlightSprite = _glassesAssetBundle.LoadAsset<Sprite>(glassesObject.SoftlightSprite);
                linearlightSprite = _glassesAssetBundle.LoadAsset<Sprite>(glassesObject.LinearlightSprite);
                multiplySprite = _glassesAssetBundle.LoadAsset<Sprite>(glassesObject.MultiplySprite);
            }
        }

        Debug.Log("Loading glasses from path: " + glassesObject.GlassesSprite);

        // A feature marked DontShow hides all four layers and sets NotShowing, without changing
        // their sprites. Otherwise ChangeGlasses sets each layer from its sprite.
        if (!pFeature.DontShow)
        {
            NotShowing = false;
            ChangeGlasses(glassesSprite, softlightSprite, linearlightSprite, multiplySprite);
        }
        else
        {
            NotShowing = true;
            _glassesImage.enabled = false;
            _softlightImage.enabled = false;
            _linearlightImage.enabled = false;
            _multiplyImage.enabled = false;
        }

        //Call Parents function
        base.LoadFeature(pFeature);
    }

    public override void FixButtonsForSuperTall()
    {
        Debug.Log("Fix glasses n stuff");
        // Both rows get tighter spacing (44) and negative left and right padding (-20), so the
        // buttons extend 20 units past each edge of their row.
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 44f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 44f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Sets CurrentGlassesType to the first type whose Glasses array holds this exact object,
    /// compared by reference. If no type holds it, CurrentGlassesType keeps its earlier value.
    /// </summary>
    private void FindGlassesType(GlassesScriptableObject pGlassesObject)
    {
        for (int i = 0; i < _glassesList.Length; i++)
        {
            for (int j = 0; j < _glassesList[i].Glasses.Length; j++)
            {
                if (_glassesList[i].Glasses[j] == pGlassesObject)
                {
                    CurrentGlassesType = _glassesList[i];
                    Debug.Log("Found necklace in type: " + CurrentGlassesType);
                    j = _glassesList[i].Glasses.Length;
                    i = _glassesList.Length;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Each of the four layers is handled on its own: it is enabled only when its sprite is
    /// non-null, and its sprite is assigned either way, so a null sprite also clears the old one.
    /// </summary>
    private void ChangeGlasses(Sprite pGlassesSprite, Sprite pSoftlightSprite, Sprite pLinearlightSprite, Sprite pMultiplySprite)
    {
        if (pGlassesSprite != null)
        {
            _glassesImage.enabled = true;
            _glassesImage.sprite = pGlassesSprite;
        }
        else
        {
            _glassesImage.enabled = false;
            _glassesImage.sprite = pGlassesSprite;
        }
        if (pSoftlightSprite != null)
        {
            _softlightImage.enabled = true;
            _softlightImage.sprite = pSoftlightSprite;
        }
        else
        {
            _softlightImage.enabled = false;
            _softlightImage.sprite = pSoftlightSprite;
        }
        if (pLinearlightSprite != null)
        {
            _linearlightImage.enabled = true;
            _linearlightImage.sprite = pLinearlightSprite;
        }
        else
        {
            _linearlightImage.enabled = false;
            _linearlightImage.sprite = pLinearlightSprite;
        }

        if (pMultiplySprite != null)
        {
            _multiplyImage.enabled = true;
            _multiplyImage.sprite = pMultiplySprite;
        }
        else
        {
            _multiplyImage.enabled = false;
            _multiplyImage.sprite = pMultiplySprite;
        }
    }

    public override void Exit()
    {
        //Set right Hiarchies paddings
        _layoutOne.spacing = 55f;
        // Puts back the row spacing that Initialize widened to 160 before the base panel closes.
        _layoutTwo.spacing = 55f;
        base.Exit();
    }
    #endregion
}
