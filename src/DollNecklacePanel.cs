/*
 * Builds the necklace picker and draws the chosen necklace on the doll, including whether it sits
 * above or below a neighbouring layer. Necklace types load from Resources in Awake. AddButtons
 * makes one button per gender-matching type, bound to that type's first necklace. LoadFeature
 * looks up the necklace's type, picks the female or male image pair, sets the sprites and then
 * applies the position stored on the doll. TogglePosition changes that position on both the
 * visible and the screenshot containers and writes it back to the doll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
#pragma warning disable 0649
public class DollNecklacePanel : DollEditPanel
{
    [SerializeField] private GameObject _femaleLayers;
    [SerializeField] private GameObject _maleLayers;
    [SerializeField] private Image _necklaceImageFemale, _necklaceShadowImageFemale;
    [SerializeField] private Image _necklaceImageMale, _necklaceShadowImageMale;

    /// <summary>
    /// Points at the female or male necklace image, set in LoadFeature; ChangeNecklace writes
    /// through it, so LoadFeature must run first.
    /// </summary>
    private Image _necklaceImage;
    private Image _necklaceShadowImage;

    [SerializeField] private Sprite _aboveSprite, _belowSprite;
    [SerializeField] private GameObject _positionButtonObject;
    [SerializeField] private Image _positionButtonImage;
    [SerializeField] private Transform _necklaceContainer;
    [SerializeField] private Transform _screenshotNecklaceContainer;
    [SerializeField] private const string RESOURCES_FOLDER_PATH = "Necklaces/NecklaceTypes";

    private NecklaceTypeScriptableObject[] _necklaceList;
    private NecklaceTypeScriptableObject _currentNecklaceType;
    /// <summary>
    /// Mirrors the doll's NecklaceBelow flag. LoadPosition sets it from the doll, and
    /// TogglePosition flips it and saves it back.
    /// </summary>
    private bool _placedBelow = true;

    public NecklaceTypeScriptableObject CurrentNecklaceType { get => _currentNecklaceType; set => _currentNecklaceType = value; }

    public override void Awake()
    {
        base.Awake();
        _necklaceList = Resources.LoadAll<NecklaceTypeScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Necklace;
        // Four columns per screen and the shown position button apply only while this panel is
        // open; Exit hides the button again.
        _scrolling.ColumnsPerScreen = 4f;
        _scrolling.DoCheck = true;
        _positionButtonObject.SetActive(true);
        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Necklace;
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        int numberOfButtonsInColumn = 0;
        bool addingToTop = true;
        int buttonCounter = 0;

        for (int i = 0; i < _necklaceList.Length; i++)
        {
            bool matchesGender = false;
            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _necklaceList[i].FemaleObject ||
                DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _necklaceList[i].MaleObject)
            {
                matchesGender = true;
            }

            if (matchesGender)
            {
                // Is valid. Therefore we're adding a button.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (addingToTop)
                {
                    _panelButtonObjects[buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop += 1;
                }
                else
                {
                    _panelButtonObjects[buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                }

                DollButtonBox dollButtonBox = _panelButtonObjects[buttonCounter].GetComponent<DollButtonBox>();
                dollButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                GameObject button = dollButtonBox.Button;
                Image buttonImage = dollButtonBox.ButtonImage;

                // Each type must hold at least one necklace, or indexing Necklaces[0] throws. The
                // button shows and selects that first variant, so DoTask receives a
                // NecklaceScriptableObject.
                buttonImage.sprite = _necklaceList[i].Necklaces[0].NecklaceIconSprite;
                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                buttonImage.preserveAspect = true;

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _necklaceList[i].Necklaces[0];

                // Unlike the mouth panel, the premium icon appears only for players without
                // premium, and their click opens the premium screen instead of selecting the
                // necklace.
                if (_necklaceList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium)
                    {
                        buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                    }
                    else
                    {
                        dollButtonBox.EnablePremiumIcon();
                        buttonScript.onClick.AddListener(delegate { OpenPremiumScreen(); });
                    }
                }
                else
                {
                    buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                }

                numberOfButtonsInColumn += 1;
                // Same row alternation as elsewhere: after _itemsPerScreen buttons the counter
                // resets and placement switches row.
                if (numberOfButtonsInColumn == (_itemsPerScreen))
                {
                    numberOfButtonsInColumn = 0;
                    if (addingToTop)
                    {
                        addingToTop = false;
                    }
                    else
                    {
                        addingToTop = true;
                    }
                }
                buttonCounter++;
            }
        }

        base.AddButtons();
    }

    /// <summary>
    /// Searches every necklace of every type by ScriptableID and returns the first match, or null.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        NecklaceScriptableObject necklace = null;
        for (int i = 0; i < _necklaceList.Length; i++)
        {
            for (int j = 0; j < _necklaceList[i].Necklaces.Length; j++)
            {
                if (_necklaceList[i].Necklaces[j].ScriptableID.Equals(pScriptableID))
                {
                    necklace = _necklaceList[i].Necklaces[j];
                    j = _necklaceList[i].Necklaces.Length;
                    i = _necklaceList.Length;
                    break;
                }
            }
        }

        return necklace;
    }

    public override void DoTask(DollFeatureScriptableObject pNecklaceObject)
    {
        Manager.CurrentDoll.Necklace = (NecklaceScriptableObject)pNecklaceObject;
        base.DoTask(pNecklaceObject);
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        NecklaceScriptableObject necklace = (NecklaceScriptableObject)pFeature;
        // Sets CurrentNecklaceType to the type holding this necklace. If no type holds it, the
        // previous value is kept.
        FindNecklaceType(necklace);

        Manager.CurrentDoll.Necklace = necklace;

        Sprite sprite = necklace.NecklaceSprite;
        Sprite shadow = necklace.NecklaceShadowSprite;

        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _femaleLayers.SetActive(true);
            _maleLayers.SetActive(false);
            _necklaceImage = _necklaceImageFemale;
            _necklaceShadowImage = _necklaceShadowImageFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _maleLayers.SetActive(true);
            _femaleLayers.SetActive(false);
            _necklaceImage = _necklaceImageMale;
            _necklaceShadowImage = _necklaceShadowImageMale;

        }
        // Runs after the gender branch, because ChangeNecklace draws through the image pair chosen
        // there.
        ChangeNecklace(sprite, shadow);

        // The position is re-applied from the doll each time, so a loaded doll keeps its saved
        // above or below setting.
        LoadPosition();
        base.LoadFeature(pFeature);
    }

    private void FindNecklaceType(NecklaceScriptableObject pNecklaceObject)
    {
        for (int i = 0; i < _necklaceList.Length; i++)
        {
            for (int j = 0; j < _necklaceList[i].Necklaces.Length; j++)
            {
                if (_necklaceList[i].Necklaces[j] == pNecklaceObject)
                {
                    CurrentNecklaceType = _necklaceList[i];
                    Debug.Log("Found necklace in type: " + CurrentNecklaceType);
                    j = _necklaceList[i].Necklaces.Length;
                    i = _necklaceList.Length;
                    break;
                }
            }
        }
    }

    public void TogglePosition()
    {
        Debug.Log("Toggling position");
        if (_placedBelow)
        {
            // In Unity UI a higher sibling index is drawn later and so on top. Moving from index 2
            // to 3 places the necklace above the element it was below. Both containers move
            // together so screenshots match the screen.
            _necklaceContainer.SetSiblingIndex(3);
            _screenshotNecklaceContainer.SetSiblingIndex(3);
            _positionButtonImage.sprite = _aboveSprite;
            _placedBelow = false;
        }
        else
        {
            _necklaceContainer.SetSiblingIndex(2);
            _screenshotNecklaceContainer.SetSiblingIndex(2);
            _positionButtonImage.sprite = _belowSprite;
            _placedBelow = true;
        }
        SaveNecklacePosition();
    }

    public void LoadPosition()
    {
        Debug.Log("Loading position");
        // Reads the saved flag and sets the containers, button sprite and _placedBelow to match,
        // without writing anything back to the doll.
        bool belowValue = DollCreatorManager.Instance.CurrentDoll.NecklaceBelow;
        Debug.Log("Below? " + belowValue);

        if (belowValue)
        {
            _necklaceContainer.SetSiblingIndex(2);
            _screenshotNecklaceContainer.SetSiblingIndex(2);
            _positionButtonImage.sprite = _belowSprite;
            _placedBelow = true;
        }
        else
        {
            _necklaceContainer.SetSiblingIndex(3);
            _screenshotNecklaceContainer.SetSiblingIndex(3);
            _positionButtonImage.sprite = _aboveSprite;
            _placedBelow = false;
        }

        return;
    }

    private void SaveNecklacePosition()
    {
        DollCreatorManager.Instance.CurrentDoll.NecklaceBelow = _placedBelow;
    }

    // changing of the actual necklace.sprite in doll
    void ChangeNecklace(Sprite pNecklaceSprite, Sprite pNecklaceShadowSprite)
    {
        // Both sprites must be present. If either is null, the necklace and its shadow are both
        // hidden rather than drawn half.
        if (pNecklaceSprite != null & pNecklaceShadowSprite != null)
        {
            _necklaceImage.enabled = true;
            _necklaceShadowImage.enabled = true;

            _necklaceImage.sprite = pNecklaceSprite;
            _necklaceShadowImage.sprite = pNecklaceShadowSprite;
        }
        else
        {
            _necklaceImage.enabled = false;
            _necklaceShadowImage.enabled = false;

        }
    }

    public override void Exit()
    {
        _positionButtonObject.SetActive(false);
        base.Exit();
    }
}
