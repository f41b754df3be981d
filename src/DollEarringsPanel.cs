/*
 * Loads every earrings-type asset from a Resources folder on Awake, builds one selection button
 * per type that has an object for the current doll's gender, and applies the chosen earrings to
 * the doll. Buttons fill two viewport rows in blocks of _itemsPerScreen, switching row after each
 * block. A click goes through DoTask, which stores the earrings on the current doll and, through
 * the base class, reaches LoadFeature. LoadFeature records the owning type, picks the gender's
 * left and right images, and sets or hides their sprite. FixEarrings then orders the earrings
 * container against its siblings and shows each ear as the hairstyle allows.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollEarringsPanel : DollEditPanel
{
    [SerializeField]
    private Transform _earringsContainer = null;
    [SerializeField]
    private GameObject _maleContainer = null;
    [SerializeField]
    private GameObject _femaleContainer = null;
    [SerializeField]
    private Image _earringsLeftImageFemale = null;
    [SerializeField]
    private Image _earringsRightImageFemale = null;
    [SerializeField]
    private Image _earringsLeftImageMale = null;
    [SerializeField]
    private Image _earringsRightImageMale = null;

    /// <summary>
    /// Set by LoadFeature to the female or male pair, so ChangeEarrings and FixEarrings must run
    /// after LoadFeature has chosen a pair.
    /// </summary>
    private Image _earringsLeftImage;
    private Image _earringsRightImage;

    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Earrings/EarringTypes";

    /// <summary>
    /// Each type groups its variants in Earrings, and variant 0 is the one its button stands for.
    /// </summary>
    private EarringsTypeScriptableObject[] _earringsList;

    private EarringsTypeScriptableObject _currentEarringsType = null;
    public EarringsTypeScriptableObject CurrentEarringsType
    {
        get { return _currentEarringsType; }
        set { _currentEarringsType = value; }
    }

    public override void Awake()
    {
        base.Awake();
        // Loaded here so the list exists before Initialize, GetFeatureFromID or LoadFeature read
        // it.
        _earringsList = Resources.LoadAll<EarringsTypeScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Initializes the dolly's earrings.
    /// </summary>
    public override void Initialize()
    {
        // Set before base.Initialize, which builds the buttons and then calls
        // SetCurrentSelectedDollFeature to highlight the button holding this feature.
        _currentSelectedDollFeature = Manager.CurrentDoll.Earrings;
        _scrolling.DoCheck = true;
        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Earrings;
        base.SetCurrentSelectedDollFeature();
    }

    /// <summary>
    /// Adds a button for each earrings type in _earringsList that fits the doll's gender.
    /// </summary>
    public override void AddButtons()
    {
        // localCounter counts buttons in the current block, addingToTop picks the row, and
        // overAllPointer indexes the buttons made here. Example with _itemsPerScreen 4 and 10
        // fitting types: buttons 1–4 go on top, 5–8 on the bottom and 9–10 on top, so
        // _buttonsOnTop ends at 6.
        int localCounter = 0;
        bool addingToTop = true;
        int overAllPointer = 0;
        for (int i = 0; i < _earringsList.Length; i++)
        {
            bool DoesThisButtonFit = false;
            // A type fits only if it has an object for the doll's gender; a doll that is neither
            // Female nor Male gets no buttons.
            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _earringsList[i].FemaleObject)
            {
                DoesThisButtonFit = true;
            }
            else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _earringsList[i].MaleObject)
            {
                DoesThisButtonFit = true;
            }

            if (DoesThisButtonFit)
            {
                // Indexing by overAllPointer assumes _panelButtonObjects was empty when AddButtons
                // started, which RemoveButtons ensures on Exit.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                if (addingToTop)
                {
                    _panelButtonObjects[overAllPointer].transform.SetParent(_viewportContentTransformOne, false);
                    // Only the top row is counted; base Initialize resets the count to 0 before
                    // this runs and passes it to the scrolling system.
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[overAllPointer].transform.SetParent(_viewportContentTransformTwo, false);
                }

                //Find button within the child prefab
                DollButtonBox buttonBox = _panelButtonObjects[overAllPointer].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);

                // Set the image and insert which clothing this object is.
                GameObject button = buttonBox.Button;

                Image earringImage = buttonBox.ButtonImage;
                // The type's first variant supplies the icon and feature, so every type needs at
                // least one entry in Earrings.
                earringImage.sprite = _earringsList[i].Earrings[0].EarringsIcon;
                earringImage.SetNativeSize();
                earringImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
                earringImage.preserveAspect = true;

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _earringsList[i].Earrings[0];

                if (_earringsList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium)
                    {
                        // The lambda reads DollEditFeature at click time, not at creation time.
                        buttonScript.onClick.AddListener(() =>
                        {
                            DoTask(buttonScript.DollEditFeature);
                        });
                    }
                    else
                    {
                        // Without premium, a premium type shows its premium icon and opens the
                        // premium screen instead of applying the earrings.
                        buttonBox.EnablePremiumIcon();
                        buttonScript.onClick.AddListener(() =>
                        {
                            OpenPremiumScreen();
                        });
                    }
                }
                else
                {
                    buttonScript.onClick.AddListener(() =>
                    {
                        DoTask(buttonScript.DollEditFeature);
                    });
                }

                localCounter++;
                // After _itemsPerScreen buttons the next block goes to the other row.
                if (localCounter == _itemsPerScreen)
                {
                    localCounter = 0;

                    if (addingToTop)
                    {
                        addingToTop = false;
                    }
                    else
                    {
                        addingToTop = true;
                    }
                }

                overAllPointer++;
            }
        }



        base.AddButtons();
    }

    /// <summary>
    /// Changes the dolly's earrings.
    /// </summary>
    /// <param name="pEarringsObject"></param>
    public override void DoTask(DollFeatureScriptableObject pEarringsObject)
    {
        // Requires an earrings asset, since the cast throws otherwise. The base DoTask then
        // updates the highlight and calls LoadFeature.
        Manager.CurrentDoll.Earrings = (EarringsScriptableObject)pEarringsObject;
        base.DoTask(pEarringsObject);
    }

    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        // Searches every variant of every type in order and returns the first with a matching
        // ScriptableID, or null if none matches.
        EarringsScriptableObject feature = null;
        for (int i = 0; i < _earringsList.Length; i++)
        {
            for (int j = 0; j < _earringsList[i].Earrings.Length; j++)
            {
                if (_earringsList[i].Earrings[j].ScriptableID.Equals(pScriptableID))
                {
                    feature = _earringsList[i].Earrings[j];
                    j = _earringsList[i].Earrings.Length;
                    i = _earringsList.Length;
                    // break leaves the inner loop, and setting i to the length stops the outer
                    // loop.
                    break;
                }
            }
        }

        return feature;
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        EarringsScriptableObject feature = (EarringsScriptableObject)pFeature;
        // If no type holds this variant, CurrentEarringsType keeps its previous value.
        FindEarringsType(feature);

        Manager.CurrentDoll.Earrings = feature;

        Sprite earringsSprite = feature.EarringsSprite;

        // Only Female and Male are handled; any other gender keeps the previously chosen images
        // and containers.
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _femaleContainer.gameObject.SetActive(true);
            _maleContainer.gameObject.SetActive(false);

            _earringsLeftImage = _earringsLeftImageFemale;
            _earringsRightImage = _earringsRightImageFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _femaleContainer.gameObject.SetActive(false);
            _maleContainer.gameObject.SetActive(true);
            _earringsLeftImage = _earringsLeftImageMale;
            _earringsRightImage = _earringsRightImageMale;
        }

        ChangeEarrings(earringsSprite);
        // The base call records the feature and updates the category icons for the gender.
        base.LoadFeature(pFeature);
    }

    private void FindEarringsType(EarringsScriptableObject pEarringsObject)
    {
        for (int i = 0; i < _earringsList.Length; i++)
        {
            for (int j = 0; j < _earringsList[i].Earrings.Length; j++)
            {
                // Matches by reference to the same asset, not by ID.
                if (_earringsList[i].Earrings[j] == pEarringsObject)
                {
                    CurrentEarringsType = _earringsList[i];
                    Debug.Log("Found earrings in type: " + CurrentEarringsType);
                    j = _earringsList[i].Earrings.Length;
                    i = _earringsList.Length;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Changes the sprite of the dolly's earrings.
    /// </summary>
    /// <param name="pEarringsSprite"></param>
    private void ChangeEarrings(Sprite pEarringsSprite)
    {
        // A null sprite means no earrings, so both images are disabled rather than given an empty
        // sprite.
        if (pEarringsSprite != null)
        {
            _earringsLeftImage.enabled = true;
            _earringsRightImage.enabled = true;
            _earringsLeftImage.sprite = pEarringsSprite;
            _earringsRightImage.sprite = pEarringsSprite;
        }
        else
        {
            _earringsLeftImage.enabled = false;
            _earringsRightImage.enabled = false;
        }

        // Runs after every sprite change so the hairstyle's ear visibility still applies.
        FixEarrings();
    }

    /// <summary>
    /// Checks whether the earrings should be behind the hair and if hair covers the ears.
    /// </summary>
    public void FixEarrings()
    {
        HairstyleScriptableObject hairStyle = DollCreatorManager.Instance.CurrentDoll.Hairstyle;
        // Checking if the earrings is behind or in front of the hairstyle.
        if (hairStyle.PlaceGlassesBehindStill)
        {
            // Moves the container to the fourth-from-last index, leaving the last three siblings
            // drawn after it; with 10 children it goes to index 6.
            _earringsContainer.SetSiblingIndex(_earringsContainer.parent.childCount - 4);
        }
        else
        {
            // The last sibling draws in front of all others.
            _earringsContainer.SetAsLastSibling();
        }

        // This toggles the GameObject, while ChangeEarrings toggles the Image component, so an
        // earring shows only when both are on.
        _earringsLeftImage.gameObject.SetActive(hairStyle.LeftEarringOn);
        _earringsRightImage.gameObject.SetActive(hairStyle.RightEarringOn);
    }


    public override void Exit()
    {
        base.Exit();
    }

}
