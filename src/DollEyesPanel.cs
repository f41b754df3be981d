/*
 * Runs the eye color part of the doll editor: it loads all eye assets in Awake, lists those for
 * the doll's gender as buttons spread over two rows, and colors the active gender's four eye
 * layers from the chosen asset. Every button uses one shared sprite tinted with its asset's base
 * color. GetFeatureFromID finds an asset by ID and also switches which gender's images are shown
 * and referenced, so it must run before LoadFeature, which tints those references.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class DollEyesPanel : DollEditPanel
{
    /// <summary>
    /// Working references to the active gender's four layers, set in GetFeatureFromID and null
    /// until then.
    /// </summary>
    private Image _baseImage;
    private Image _highlightsImage;
    private Image _outlineImage;
    private Image _reflectionImage;

    /// <summary>
    /// Shared icon for every eye button; only its tint changes from asset to asset.
    /// </summary>
    [SerializeField]
    private Sprite _buttonSprite;

    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Eyes";

    private EyesScriptableObject[] _eyesList;

    [SerializeField]
    private GameObject _femaleObjects;
    [SerializeField]
    private GameObject _maleObjects;
    [SerializeField]
    private Image _baseImageMale;
    [SerializeField]
    private Image _highlightsImageMale;
    [SerializeField]
    private Image _outlineImageMale;
    [SerializeField]
    private Image _reflectionImageMale;
    [SerializeField]
    private Image _baseImageFemale;
    [SerializeField]
    private Image _highlightsImageFemale;
    [SerializeField]
    private Image _outlineImageFemale;
    [SerializeField]
    private Image _reflectionImageFemale;
    /// <summary>
    /// Tinted with the outline color whatever the doll's gender.
    /// </summary>
    [SerializeField]
    private Image _maleShadows;

    public override void Awake()
    {
        base.Awake();

        //Load EyesScriptableObjects from the path to this field
        _eyesList = Resources.LoadAll<EyesScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    /// <summary>
    /// Scrolls back to the start and turns on the scroller's DoCheck before the base class builds
    /// the panel.
    /// </summary>
    public override void Initialize()
    {
        ScrollView.horizontalNormalizedPosition = 0.0f;

        _currentSelectedDollFeature = Manager.CurrentDoll.Eyes;
        _scrolling.DoCheck = true;

        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Eyes;
        base.SetCurrentSelectedDollFeature();
    }

    /// <summary>
    /// Uses the same two-row layout as the eyebrows panel: after _itemsPerScreen buttons the target
    /// row flips. _buttonsOnTop counts the buttons placed in the first row; this method adds to it
    /// without resetting it.
    /// </summary>
    public override void AddButtons()
    {
        int _buttonCounter = 0;
        bool addingToTop = true;
        int _itemCounter = 0;

        for (int i = 0; i < _eyesList.Length; i++)
        {
            bool _matchesGender = false;

            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
            {
                if (_eyesList[i].FemaleObject == true)
                {
                    _matchesGender = true;
                }               
            }
            else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                if (_eyesList[i].MaleObject == true)
                {
                    _matchesGender = true;
                }
            }

            if (_matchesGender == true)
            {
                // _itemCounter is the index of the new object, which lines up only while
                // _panelButtonObjects started empty.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (addingToTop)
                {
                    _panelButtonObjects[_itemCounter].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[_itemCounter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                DollButtonBox buttonBox = _panelButtonObjects[_itemCounter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.four);

                GameObject button = buttonBox.Button;

                Image buttonImage = buttonBox.ButtonImage;
                // The button shows the shared sprite tinted with the asset's base color, so each
                // button is a color swatch rather than a picture.
                buttonImage.sprite = _buttonSprite;
                buttonImage.color = _eyesList[i].BaseColor;
                Debug.Log("SET BUTTON COLOR");
                Debug.Log("Button: " + _panelButtonObjects[_itemCounter].name, button);
                Debug.Log("Color: " + _eyesList[i].BaseColor);
                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0.0f);
                buttonImage.preserveAspect = true;

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _eyesList[i];

                // For a non-premium user, a premium asset shows the badge and opens the premium
                // screen instead of applying the eyes.
                if (_eyesList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium == true)
                    {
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

                _buttonCounter++;
                // With 3 per screen, items 0–2 go to the top row, items 3–5 to the bottom row, and
                // items 6–8 to the top row again.
                if (_buttonCounter == _itemsPerScreen)
                {
                    _buttonCounter = 0;

                    if (addingToTop)
                    {
                        addingToTop = false;
                    }
                    else
                    {
                        addingToTop = true;
                    }
                }

                _itemCounter++;
            }
        }

        base.AddButtons();
    }

    public override void DoTask(DollFeatureScriptableObject pEyesObject)
    {
        Manager.CurrentDoll.Eyes = (pEyesObject as EyesScriptableObject);
        base.DoTask(pEyesObject);
    }

    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        EyesScriptableObject scriptable = null;

        //Find the corresponding Eyes scriptable for the ID
        for (int i = 0; i < _eyesList.Length; i++)
        {
            if (_eyesList[i].ScriptableID.Equals(pScriptableID) == true)
            {
                scriptable = _eyesList[i];
                i = _eyesList.Length;
                break;
            }
        }

        // Neither gender leaves the shown objects and the four references as they were.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _maleObjects.SetActive(false);
            _femaleObjects.SetActive(true);
            _baseImage = _baseImageFemale;
            _highlightsImage = _highlightsImageFemale;
            _outlineImage = _outlineImageFemale;
            _reflectionImage = _reflectionImageFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _maleObjects.SetActive(true);
            _femaleObjects.SetActive(false);
            _baseImage = _baseImageMale;
            _highlightsImage = _highlightsImageMale;
            _outlineImage = _outlineImageMale;
            _reflectionImage = _reflectionImageMale;
        }

        return scriptable;
    }

    /// <summary>
    /// Expects an EyesScriptableObject. It reads the asset's four colors and tints the layers
    /// before the base call.
    /// </summary>
    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        EyesScriptableObject _eyesObject = (pFeature as EyesScriptableObject);
        Color32 _eyeBaseColor = _eyesObject.BaseColor;
        Color32 _eyeHighlightColor = _eyesObject.HighlightColor;
        Color32 _eyeOutlineColor = _eyesObject.OutlineColor;
        Color32 _eyeReflectionColor = _eyesObject.ReflectionColor;
        ChangeEyes(_eyeBaseColor, _eyeHighlightColor, _eyeOutlineColor, _eyeReflectionColor);

        base.LoadFeature(pFeature);
    }

    /// <summary>
    /// The Color32 values convert to Color on assignment. The male shadow image follows the outline
    /// color even when the female set is shown.
    /// </summary>
    private void ChangeEyes(Color32 pBaseColor, Color32 pHighlightColor, Color32 pOutlineColor, Color32 pReflectionColor)
    {
        _baseImage.color = pBaseColor;
        _highlightsImage.color = pHighlightColor;
        _outlineImage.color = pOutlineColor;
        _reflectionImage.color = pReflectionColor;
        _maleShadows.color = pOutlineColor;
    }

    public override void Exit()
    {
        base.Exit();
    }
}
