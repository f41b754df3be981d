/*
 * Runs the eyebrow part of the doll editor: it loads every eyebrow style and color asset from
 * Resources in Awake, builds a picker button for each style that fits the current doll's gender,
 * and shows the chosen style on the gender-matching set of six layered images (hairs and shape,
 * each with a highlight and a shadow). LoadFeature picks that image set and fills its sprites, and
 * the color methods later tint the same six images, so LoadFeature has to run before any color
 * change. _colorCounter holds the chosen color's position among colors that list the doll's
 * current skin, and FixEyebrowsColor uses it to pick the color at that same position for the skin
 * the doll has now.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class DollEyebrowsStylePanel : DollEditPanel
{
    /// <summary>
    /// Parent objects of the male and female eyebrow image sets; LoadFeature shows one and hides
    /// the other.
    /// </summary>
    [SerializeField]
    private GameObject _eyebrowsMale;
    [SerializeField]
    private GameObject _eyebrowsFemale;
    [SerializeField]
    private Image _eyebrowsHairsMale;
    [SerializeField]
    private Image _eyebrowsHairsHighlightMale;
    [SerializeField]
    private Image _eyebrowsHairsShadowMale;
    [SerializeField]
    private Image _eyebrowsShapeMale;
    [SerializeField]
    private Image _eyebrowsShapeHighlightMale;
    [SerializeField]
    private Image _eyebrowsShapeShadowMale;
    [SerializeField]
    private Image _eyebrowsHairsFemale;
    [SerializeField]
    private Image _eyebrowsHairsHighlightFemale;
    [SerializeField]
    private Image _eyebrowsHairsShadowFemale;
    [SerializeField]
    private Image _eyebrowsShapeFemale;
    [SerializeField]
    private Image _eyebrowsShapeHighlightFemale;
    [SerializeField]
    private Image _eyebrowsShapeShadowFemale;

    /// <summary>
    /// Working references to whichever gender's six images are active. They stay null until
    /// LoadFeature assigns them, and every sprite and color write goes through them.
    /// </summary>
    private Image _eyebrowsHairs;
    private Image _eyebrowsHairsHighlight;
    private Image _eyebrowsHairsShadow;
    private Image _eyebrowsShape;
    private Image _eyebrowsShapeHighlight;
    private Image _eyebrowsShapeShadow;

    [SerializeField]
    private const string STYLE_RESOURCES_FOLDER_PATH = "Eyebrows/EyebrowsStyles";
    [SerializeField]
    private const string COLOR_RESOURCES_FOLDER_PATH = "Eyebrows/EyebrowsColors";

    /// <summary>
    /// Filled once in Awake, in the order Resources.LoadAll returns; that order sets both the
    /// button order and the color positions counted below.
    /// </summary>
    private EyebrowsStyleScriptableObject[] _eyebrowsStylesList;
    private EyebrowsColorScriptableObject[] _eyebrowsColorsList;
    /// <summary>
    /// Position of the current eyebrow color among colors that list the doll's skin, counting from
    /// 0. ChangeEyebrowsColor recomputes it and FixEyebrowsColor reads it; it starts at 5 until a
    /// color is set.
    /// </summary>
    private int _colorCounter = 5;

    [SerializeField]
    private Sprite _colorButtonIcon;

    /// <summary>
    /// Lets other code read the color assets; this is the same array that Awake built.
    /// </summary>
    public EyebrowsColorScriptableObject[] EyebrowsColorsList
    {
        get { return _eyebrowsColorsList; }
    }

    public Sprite ColorButtonIcon
    {
        get { return _colorButtonIcon; }
    }

    public override void Awake()
    {
        base.Awake();

        Debug.Log("AWAKE EYEBROWS STYLE");

        //Load eyebrows style scriptables from the path to this field
        _eyebrowsStylesList = Resources.LoadAll<EyebrowsStyleScriptableObject>(STYLE_RESOURCES_FOLDER_PATH);

        //Load eyebrows color scriptables from the path to this field
        _eyebrowsColorsList = Resources.LoadAll<EyebrowsColorScriptableObject>(COLOR_RESOURCES_FOLDER_PATH);

        Debug.Log("Eyebrows color number: " + _eyebrowsColorsList.Length);
    }

    /// <summary>
    /// Rebuilds the panel: the doll's current style becomes the selected feature, old buttons are
    /// cleared, and both rows get 120 spacing before the base class runs. Exit puts the spacing
    /// back to 55.
    /// </summary>
    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.EyebrowsStyle;
        _scrolling.RemoveButtons();

        _layoutOne.spacing = 120.0f;
        _layoutTwo.spacing = 120.0f;

        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.EyebrowsStyle;
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        // _buttonCounter counts buttons in the current page, and addingToTop says which row gets
        // them. _itemCounter indexes _panelButtonObjects, so it goes up only when a button is
        // made.
        int _buttonCounter = 0;
        bool addingToTop = true;
        Debug.Log("Adding buttons on skin panel");

        int _itemCounter = 0;

        // Only styles flagged for the doll's gender get a button, so a doll that is neither Female
        // nor Male gets none.
        for (int i = 0; i < _eyebrowsStylesList.Length; i++)
        {
            bool _matchesGender = false;

            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
            {
                if (_eyebrowsStylesList[i].FemaleObject == true)
                {
                    _matchesGender = true;
                }
            }
            else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                if (_eyebrowsStylesList[i].MaleObject == true)
                {
                    _matchesGender = true;
                }
            }

            if (_matchesGender == true)
            {
                // _itemCounter indexes the object just added, which lines up only while
                // _panelButtonObjects held nothing before this call.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (addingToTop)
                {
                    _panelButtonObjects[_itemCounter].transform.SetParent(_viewportContentTransformOne, false);
                }
                else
                {
                    _panelButtonObjects[_itemCounter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                // Every eyebrow button is forced to 400 by 200, whatever the prefab's size.
                _panelButtonObjects[_itemCounter].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 200f);

                DollButtonBox buttonBox = _panelButtonObjects[_itemCounter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.four);

                GameObject button = buttonBox.Button;

                Image buttonImage = buttonBox.ButtonImage;
                buttonImage.sprite = _eyebrowsStylesList[i].EyebrowsIcon;
                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0.0f);
                buttonImage.preserveAspect = true;
                // Male icons are shrunk to three quarters; the z scale is set to 0.
                if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                    buttonImage.transform.localScale = new Vector3(0.75f, 0.75f, 0.0f);

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _eyebrowsStylesList[i];

                // For a non-premium user, a premium style shows the premium badge and its click
                // opens the premium screen instead of applying the style.
                if (_eyebrowsStylesList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium == true)
                    {
                        // The lambda captures this iteration's buttonScript, so a click applies
                        // whatever feature that button holds when it is clicked.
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

                // After _itemsPerScreen buttons the target row flips. With 3 per screen, items 0–2
                // go to row one, items 3–5 to row two, and items 6–8 back to row one.
                _buttonCounter++;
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

    /// <summary>
    /// Stores the picked style on the doll before the base class handles the selection.
    /// </summary>
    public override void DoTask(DollFeatureScriptableObject pEyebrowsStyleObject)
    {
        Manager.CurrentDoll.EyebrowsStyle = (pEyebrowsStyleObject as EyebrowsStyleScriptableObject);
        base.DoTask(pEyebrowsStyleObject);
    }

    /// <summary>
    /// Linear search by ScriptableID that stops at the first match; it returns null when no style
    /// has that ID.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        EyebrowsStyleScriptableObject scriptable = null;

        //Find the corresponding Eyebrows style scriptable for the ID
        for (int i = 0; i < _eyebrowsStylesList.Length; i++)
        {
            if (_eyebrowsStylesList[i].ScriptableID.Equals(pScriptableID) == true)
            {
                scriptable = _eyebrowsStylesList[i];
                i = _eyebrowsStylesList.Length;
                break;
            }
        }

        return scriptable;
    }

    /// <summary>
    /// The same search over the color assets; it returns null when the ID is unknown.
    /// </summary>
    public EyebrowsColorScriptableObject GetEyebrowsColorFromID(string pEyebrowsColorID)
    {
        EyebrowsColorScriptableObject scriptable = null;

        for (int i = 0; i < _eyebrowsColorsList.Length; i++)
        {
            if (_eyebrowsColorsList[i].ScriptableID.Equals(pEyebrowsColorID) == true)
            {
                scriptable = _eyebrowsColorsList[i];
                Debug.Log("Found eyebrows color: " + scriptable);
                i = _eyebrowsColorsList.Length;
                break;
            }
        }

        return scriptable;
    }

    /// <summary>
    /// Expects an EyebrowsStyleScriptableObject. Any other argument casts to null, and the sprite
    /// reads below then fail.
    /// </summary>
    public override void LoadFeature(DollFeatureScriptableObject pStyleFeature)
    {
        EyebrowsStyleScriptableObject _tempStyle = (pStyleFeature as EyebrowsStyleScriptableObject);
        Manager.CurrentDoll.EyebrowsStyle = _tempStyle;

        Sprite _eyebrowsHairsSource = _tempStyle.EyebrowsHairs;
        Sprite _eyebrowsHairsHighlightSource = _tempStyle.EyebrowsHairsHighlight;
        Sprite _eyebrowsHairsShadowSource = _tempStyle.EyebrowsHairsShadow;
        Sprite _eyebrowsShapeSource = _tempStyle.EyebrowsShape;
        Sprite _eyebrowsShapeHighlightSource = _tempStyle.EyebrowsShapeHighlight;
        Sprite _eyebrowsShapeShadowSource = _tempStyle.EyebrowsShapeShadow;

        // Chooses the gender's image set and shows only its parent. For a doll of neither gender,
        // the earlier references stay and ChangeEyebrows writes into them.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _eyebrowsFemale.gameObject.SetActive(true);
            _eyebrowsMale.gameObject.SetActive(false);
            _eyebrowsHairs = _eyebrowsHairsFemale;
            _eyebrowsHairsHighlight = _eyebrowsHairsHighlightFemale;
            _eyebrowsHairsShadow = _eyebrowsHairsShadowFemale;
            _eyebrowsShape = _eyebrowsShapeFemale;
            _eyebrowsShapeHighlight = _eyebrowsShapeHighlightFemale;
            _eyebrowsShapeShadow= _eyebrowsShapeShadowFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _eyebrowsMale.gameObject.SetActive(true);
            _eyebrowsFemale.gameObject.SetActive(false);
            _eyebrowsHairs = _eyebrowsHairsMale;
            _eyebrowsHairsHighlight = _eyebrowsHairsHighlightMale;
            _eyebrowsHairsShadow = _eyebrowsHairsShadowMale;
            _eyebrowsShape = _eyebrowsShapeMale;
            _eyebrowsShapeHighlight = _eyebrowsShapeHighlightMale;
            _eyebrowsShapeShadow = _eyebrowsShapeShadowMale;
        }

        // Sprites go onto the references chosen just above, so this call has to follow the gender
        // switch.
        ChangeEyebrows(_eyebrowsHairsSource, _eyebrowsHairsHighlightSource, _eyebrowsHairsShadowSource, _eyebrowsShapeSource, _eyebrowsShapeHighlightSource, _eyebrowsShapeShadowSource);

        base.LoadFeature(pStyleFeature);
    }

    /// <summary>
    /// Copies the six sprites onto the active image set in one step. It needs LoadFeature to have
    /// set the references first.
    /// </summary>
    private void ChangeEyebrows(Sprite pEyebrowsHairs, Sprite pEyebrowsHairsHighlight, Sprite pEyebrowsHairsShadow, Sprite pEyebrowsShape, Sprite pEyebrowsShapeHighlight, Sprite pEyebrowsShapeShadow)
    {
        Debug.Log("Shape Highhlight: " + _eyebrowsShapeHighlight, _eyebrowsShapeHighlight);
        _eyebrowsHairs.sprite = pEyebrowsHairs;
        _eyebrowsHairsHighlight.sprite = pEyebrowsHairsHighlight;
        _eyebrowsHairsShadow.sprite = pEyebrowsHairsShadow;

        _eyebrowsShape.sprite = pEyebrowsShape;
        _eyebrowsShapeHighlight.sprite = pEyebrowsShapeHighlight;
        _eyebrowsShapeShadow.sprite = pEyebrowsShapeShadow;
    }

    /// <summary>
    /// Picks the color at position _colorCounter among the skin entries that match the doll's
    /// current skin. A color with an empty skin list is applied as soon as the loop reaches it,
    /// which ends the search. If no position matches, nothing changes. For example, with colors A
    /// (skins S1), B (S1, S2) and C (S2), skin S2 and _colorCounter 1: B is position 0 and C is
    /// position 1, so C is applied.
    /// </summary>
    public void FixEyebrowsColor()
    {
        //Make sure eyebrows color is compatible with the skin

        int _compatibleSkinCounter = 0;

        for (int i = 0; i < _eyebrowsColorsList.Length; i++)
        {
            if (_eyebrowsColorsList[i].CompatibleSkins.Length > 0)
            {
                for (int j = 0; j < _eyebrowsColorsList[i].CompatibleSkins.Length; j++)
                {
                    if (_eyebrowsColorsList[i].CompatibleSkins[j] == Manager.CurrentDoll.Skin)
                    {
                        if (_compatibleSkinCounter == _colorCounter)
                        {
                            ChangeEyebrowsColor(_eyebrowsColorsList[i]);
                            j = _eyebrowsColorsList[i].CompatibleSkins.Length;
                            i = _eyebrowsColorsList.Length;
                            break;
                        }
                        _compatibleSkinCounter++;
                    }
                }
            }
            else
            {
                ChangeEyebrowsColor(_eyebrowsColorsList[i]);
                i = _eyebrowsColorsList.Length;
                return;
            }
        }
    }

    /// <summary>
    /// Stores the color on the doll, tints the six active images, then recomputes _colorCounter so
    /// that FixEyebrowsColor can find the same position later. The image references must already be
    /// set by LoadFeature.
    /// </summary>
    public void ChangeEyebrowsColor(DollFeatureScriptableObject pDollEyebrowsColor)
    {
        EyebrowsColorScriptableObject _eyebrowsColor = pDollEyebrowsColor as EyebrowsColorScriptableObject;


        Manager.CurrentDoll.EyebrowsColor = _eyebrowsColor;
        _eyebrowsHairs.color = _eyebrowsColor.EyebrowsHairColor;
        _eyebrowsHairsHighlight.color = _eyebrowsColor.EyebrowsHairsHighlightColor;
        _eyebrowsHairsShadow.color = _eyebrowsColor.EyebrowsHairsShadowColor;
        _eyebrowsShape.color = _eyebrowsColor.EyebrowsShapeColor;
        _eyebrowsShapeHighlight.color = _eyebrowsColor.EyebrowsShapeHighlightColor;
        _eyebrowsShapeShadow.color = _eyebrowsColor.EyebrowsShapeShadowColor;

        _colorCounter = FindEyebrowsColorCounter(_eyebrowsColor);
    }

    /// <summary>
    /// Returns the given color's position among the skin entries that match the doll's current
    /// skin; colors with an empty skin list are skipped and not counted. If the color is not found,
    /// the result is the total number of matches. With the example above and skin S2, asking for C
    /// gives 1 and asking for A gives 2.
    /// </summary>
    public int FindEyebrowsColorCounter(EyebrowsColorScriptableObject pDollEyebrowsColor)
    {
        int _compatibleSkinCounter = 0;

        for (int i = 0; i < _eyebrowsColorsList.Length; i++)
        {
            if (_eyebrowsColorsList[i].CompatibleSkins.Length > 0)
            {
                for (int j = 0; j < _eyebrowsColorsList[i].CompatibleSkins.Length; j++)
                {
                    if (_eyebrowsColorsList[i].CompatibleSkins[j] == Manager.CurrentDoll.Skin)
                    {
                        if (_eyebrowsColorsList[i] == pDollEyebrowsColor)
                        {
                            Debug.Log("Current eyebrows color counter: " + _compatibleSkinCounter);
                            return _compatibleSkinCounter;
                        }
                        _compatibleSkinCounter++;
                    }
                }
            }
        }
        return _compatibleSkinCounter;
    }

    /// <summary>
    /// Restores the 55 spacing that Initialize widened to 120.
    /// </summary>
    public override void Exit()
    {
        _layoutOne.spacing = 55.0f;
        _layoutTwo.spacing = 55.0f;

        base.Exit();
    }
}
