using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Skin picker panel. It lists only the skins that match the current doll's gender and routes
/// premium skins to the premium screen for users without premium.
/// </summary>
public class DollSkinPanel : DollEditPanel
{
    //Character skin image
    [SerializeField] private Image _characterImage = default;

    //Character eyes whites image
    [SerializeField] private Image _characterEyesWhites = default;
    //Female eyes whites
    [SerializeField] private Image _eyesWhiteFemale = default;
    //Male eyes whites
    [SerializeField] private Image _eyesWhiteMale = default;
    //Doll mask for premium get screen
    [SerializeField] private Image _dollMask = default;
    //Female mask
    [SerializeField] private Sprite _femaleMask = default;
    //Male mask
    [SerializeField] private Sprite _maleMask = default;

    //All available skin objects
    private SkinScriptableObject[] _skinList;

    //Button Sprite
    [SerializeField] private Sprite _buttonSprite = default;

    [SerializeField] private ScrollRect _scrollRect = default;

    //Resources folder path
    [SerializeField] private const string RESOURCES_FOLDER_PATH = "Skins";

    public override void Awake()
    {
        base.Awake();

        //Load all objects from Skins folder inside Resources folder
        _skinList = Resources.LoadAll<SkinScriptableObject>(RESOURCES_FOLDER_PATH);
        for (int i = 0; i < _skinList.Length; i++)
        {
            // Prepares each skin's strings up front, so that later sprite loads by name have their
            // paths ready.
            _skinList[i].SetObjectsStrings();
        }
    }

    //Called when clicking on edit
    public override void Initialize()
    {
        Debug.Log("INITIALIZING SKIN PANEL");
        Debug.Log("Current panel on manager? " + Manager.CurrentPanel);
        Debug.Log("Skin objects: " + _skinList.Length);

        // The current skin must be set before base.Initialize, which may rely on it to mark the
        // selected button.
        _currentSelectedDollFeature = Manager.CurrentDoll.Skin;

        // Four columns per screen for the skin grid.
        _scrolling.ColumnsPerScreen = 4;
        _scrolling.DoCheck = true;

        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Skin;

        base.SetCurrentSelectedDollFeature();
    }

    //Adds buttons where they're supposed to be
    public override void AddButtons()
    {
        // Counts buttons placed in the current row block. It resets every _itemsPerScreen buttons
        // to flip between the top and bottom rows.
        int buttonCounter = 0;
        bool onTop = true;

        Debug.Log("Adding buttons on skin panel");
        Debug.Log("Amount: " + _skinList.Length);

        //For each skin in the list add their button to the panel and set them up.
        int i = 0;  //Buttons added
        for(int k = 0; k < _skinList.Length; k++)
        {
            bool addButton = false;
            // A skin gets a button only if it has an object for the doll's current gender. A
            // gender outside Female and Male adds no buttons at all.
            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _skinList[k].FemaleObject)
            {
                addButton = true;
            }
            else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _skinList[k].MaleObject)
            {
                addButton = true;
            }
            if (addButton)
            {
                //Add button to panel.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));

                //Add button as a child to the columns.
                if (onTop)
                {
                    // false keeps the prefab's local layout rather than its world position under
                    // the new parent.
                    _panelButtonObjects[i].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[i].transform.SetParent(_viewportContentTransformTwo, false);
                    _buttonsOnBot++;
                }

                DollButtonBox buttonBox = _panelButtonObjects[i].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);

                //Get the button and its image from the button box we added above.
                GameObject itemButtonChild = buttonBox.Button;
                Image itemImage = buttonBox.ButtonImage;

                //Change the skin image button location and size.
                itemImage.sprite = _buttonSprite;
                // The button shows the skin only through its tint over the shared _buttonSprite.
                itemImage.color = _skinList[k].SkinColor;
                itemImage.SetNativeSize();
                itemImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
                itemImage.preserveAspect = true;

                //Set the skin objects in DollEditButton script.
                DollEditButton buttonScript = itemButtonChild.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _skinList[k];

                //If its a premium skin make sure we add the small symbol in top-right corner.
                if (_skinList[k].IsPremium)
                {
                    //Add premium image to button box
                    buttonBox.EnablePremiumIcon();

                    // Premium status is read once, when the button is built. If the user gains
                    // premium later, the buttons keep the premium-screen listener until they are
                    // rebuilt.
                    if (DollifyManager.Instance.Premium)
                    {
                        // The lambda reads buttonScript.DollEditFeature at click time, so
                        // reassigning that field changes which skin the click applies.
                        buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
                    }
                    else
                    {
                        //If I don't have premium, add the listener that opens premium screen
                        buttonScript.onClick.AddListener(() => OpenPremiumScreen());
                    }
                }
                else
                {
                    //Not premium, add common listener.
                    buttonScript.onClick.AddListener(() => DoTask(buttonScript.DollEditFeature));
                }

                //Increase counter, after each screen of items switch between top and bottom row.
                buttonCounter++;
                if (buttonCounter == _itemsPerScreen)
                {
                    buttonCounter = 0;
                    if (onTop)
                    {
                        onTop = false;
                    }
                    else
                    {
                        onTop = true;
                    }
                }
                i++;
            }
        }

        base.AddButtons();
    }

    /// <summary>
    /// Changes the current doll skin according to the button clicked on edit mode.
    /// </summary>
    /// <param name="pSkinObject"></param>
    public override void DoTask(DollFeatureScriptableObject pSkinObject)
    {
        // The cast throws if anything but a SkinScriptableObject is passed in.
        Manager.CurrentDoll.Skin = (SkinScriptableObject)pSkinObject;

        base.DoTask(pSkinObject);
    }

    /// <summary>
    /// Returns null when no skin has the given ID. Whatever the result, it also switches the
    /// eyes-whites image and the premium mask to the doll's current gender.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        Debug.Log("Loading feature from skin id");
        SkinScriptableObject retrievedItem = null;

        Debug.Log("Skin amount: " + _skinList.Length);

        //Loop through all skins in skin list to find the one that has the same scriptable id.
        for (int i = 0; i < _skinList.Length; i++)
        {
            // Matching is exact and case-sensitive. With duplicate IDs, the first skin in load
            // order wins.
            if (_skinList[i].ScriptableID.Equals(pScriptableID))
            {
                retrievedItem = _skinList[i];
                i = _skinList.Length;
                break;
            }
        }

        Debug.Log("Removed skins");

        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            // Redirects _characterEyesWhites so the next ChangeSkin writes to the image of the
            // active gender.
            _characterEyesWhites = _eyesWhiteFemale;
            _eyesWhiteMale.gameObject.SetActive(false);
            _eyesWhiteFemale.gameObject.SetActive(true);
            _dollMask.sprite = _femaleMask;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _characterEyesWhites = _eyesWhiteMale;
            _eyesWhiteFemale.gameObject.SetActive(false);
            _eyesWhiteMale.gameObject.SetActive(true);
            _dollMask.sprite = _maleMask;
        }

        return retrievedItem;
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        Debug.Log("Loading feature: " + (SkinScriptableObject)pFeature);

        if (pFeature == null)
        {
            Debug.Log("feature null");
        }
        else
        {
            Debug.Log("Feature not null");
        }

        SkinScriptableObject skinScriptable = (SkinScriptableObject)pFeature;
        // The sprites are loaded from Resources by the path strings held in the skin object.
        Sprite skinSprite = Resources.Load<Sprite>(skinScriptable.DollSprite);
        Sprite eyesWhitesSprite = Resources.Load<Sprite>(skinScriptable.DollEyesWhiteSprite);

        // Both sprites are set before Manager.FixColors runs, so colours are reapplied to the new
        // skin.
        ChangeSkin(skinSprite, eyesWhitesSprite);

        base.LoadFeature(pFeature);
    }

    /// <summary>
    /// Changes the current skin to the one provided.
    /// <param name="pSkinSprite">Sprite of the skin</param>
    /// <param name="pEyesWhitesSprite">Sprite of the eyes whites</param>
    /// </summary>
    private void ChangeSkin(Sprite pSkinSprite, Sprite pEyesWhitesSprite)
    {
        // _characterEyesWhites must already point at the gender's image, which GetFeatureFromID
        // sets.
        _characterImage.sprite = pSkinSprite;
        _characterEyesWhites.sprite = pEyesWhitesSprite;

        Manager.FixColors();
    }

    public override void Exit()
    {
        base.Exit();
    }
}
