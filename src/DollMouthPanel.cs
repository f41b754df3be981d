/*
 * Builds the mouth picker and draws the chosen mouth on the doll, for either gender. Awake loads
 * every MouthScriptableObject once, and AddButtons turns the gender-matching entries into buttons
 * that call DoTask. LoadFeature draws the chosen mouth. Females use a single sprite. Males use six
 * layered sprites that FixMouthColor tints with the current skin's mouth colors. For females,
 * _mouthCounter records where the chosen mouth sits among the mouths listed for the current skin,
 * so FixMouthColor can pick the mouth at the same position after the skin changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
#pragma warning disable 0649
public class DollMouthPanel : DollEditPanel
{
    [SerializeField] private GameObject _detailMouthButton;
    [SerializeField] private Image _femaleMouthImage;
    [SerializeField] private const string RESOURCES_FOLDER_PATH = "Mouths";
    [SerializeField] private GameObject _femaleMouth;
    [SerializeField] private GameObject _maleMouth;
    [SerializeField] private Image _maleMouthDarker;
    [SerializeField] private Image _maleMouthOutlines;
    [SerializeField] private Image _maleMouthHighlights;
    [SerializeField] private Image _maleMouthShadows;
    [SerializeField] private Image _maleMouthMain;
    [SerializeField] private Image _maleMouthBlack;
    /// <summary>
    /// Index into _panelButtonObjects of the button being built. It counts from zero, so it points
    /// at the new button only while the list started empty for this build.
    /// </summary>
    private int _buttonCounter;
    private MouthScriptableObject[] _mouthsList;
    /// <summary>
    /// Position of the current female mouth among the entries whose CompatibleSkins hold the
    /// current skin, as returned by FindMouthCounter. FixMouthColor reads it back to pick the
    /// equivalent mouth for a new skin.
    /// </summary>
    private int _mouthCounter = 0;

    public override void Awake()
    {
        base.Awake();
        // Loaded once here, and reloaded in FixMouthColor; AddButtons, GetFeatureFromID and
        // FindMouthCounter all read this array.
        _mouthsList = Resources.LoadAll<MouthScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Mouth;
        _scrolling.RemoveButtons();
        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Mouth;
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        // Buttons alternate between the two viewport contents in blocks of _itemsPerScreen. With
        // _itemsPerScreen = 3, buttons 0 to 2 go to the top row, 3 to 5 to the bottom, and 6 to 8
        // to the top again. _buttonsOnTop counts only those placed in the top row.
        _buttonCounter = 0;

        int numberOfButtonsInColumn = 0;
        bool addingToTop = true;

        for (int i = 0; i < _mouthsList.Length; i++)
        {
            bool matchesGender = false;
            // A mouth is listed only if its flag for the doll's current gender is set.
            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _mouthsList[i].FemaleObject ||
                DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _mouthsList[i].MaleObject)
            {
                matchesGender = true;
            }

            if (matchesGender)
            {
                // Mouths with a skin list get one button for each listed skin equal to the doll's
                // current skin, and none if no entry matches.
                if (_mouthsList[i].CompatibleSkins.Length > 0)
                {
                    for (int j = 0; j < _mouthsList[i].CompatibleSkins.Length; j++)
                    {
                        if (_mouthsList[i].CompatibleSkins[j] == Manager.CurrentDoll.Skin)
                        {
                            _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                            if (addingToTop)
                            {
                                _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                                _buttonsOnTop += 1;
                            }
                            else
                            {
                                _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                            }

                            DollButtonBox dollButtonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                            dollButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                            GameObject button = dollButtonBox.Button;
                            Image buttonImage = dollButtonBox.ButtonImage;

                            buttonImage.sprite = _mouthsList[i].MouthIcon;
                            buttonImage.SetNativeSize();
                            buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                            buttonImage.preserveAspect = true;

                            DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                            buttonScript.DollEditFeature = _mouthsList[i];

                            // The premium icon is shown whatever the player's status, but the
                            // click action is fixed now. A change to
                            // DollifyManager.Instance.Premium takes effect only when the buttons
                            // are rebuilt.
                            if (_mouthsList[i].IsPremium)
                            {
                                dollButtonBox.EnablePremiumIcon();
                                if (DollifyManager.Instance.Premium)
                                {
                                    buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                                }
                                else
                                {
                                    buttonScript.onClick.AddListener(delegate { OpenPremiumScreen(); });
                                }
                            }
                            else
                            {
                                buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                            }

                            _buttonCounter += 1;
                            numberOfButtonsInColumn += 1;

                            // Once a row has received _itemsPerScreen buttons, the counter resets
                            // and placement switches to the other row.
                            if (numberOfButtonsInColumn == _itemsPerScreen)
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
                        }
                    }
                }
                else
                {//Doesn't have compatible skins

                    // Skin-independent mouths use the plain prefab for females. Males use
                    // _detailMouthButton, whose layered images show the mouth in the skin's
                    // colors.
                    if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
                    {
                        _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                    }
                    else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                    {
                        _panelButtonObjects.Add(Instantiate(_detailMouthButton));
                    }

                    _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                    if (addingToTop)
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);
                        _buttonsOnTop += 1;
                    }
                    else
                    {
                        _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformTwo, false);
                    }

                    DollButtonBox dollButtonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                    DollMouthButton detailMouth = null;
                    if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                    {
                        // The male prefab's DollButtonBox must actually be a DollMouthButton, or
                        // this cast throws InvalidCastException.
                        detailMouth = (DollMouthButton)dollButtonBox;
                    }
                    dollButtonBox.Initialize(DollButtonBox.ShadowType.eight);
                    GameObject button = dollButtonBox.Button;
                    Image buttonImage = dollButtonBox.ButtonImage;


                    DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                    buttonScript.DollEditFeature = _mouthsList[i];

                    if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
                    {
                        buttonImage.sprite = _mouthsList[i].MouthIcon;
                    }
                    else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
                    {
                        // The button is tinted from the current skin's MouthColor, so the icons
                        // match the doll's skin only until the skin changes and the buttons are
                        // rebuilt.
                        DollMouthColorScriptableObject mouthColor = DollCreatorManager.Instance.CurrentDoll.Skin.MouthColor;
                        buttonImage.color = mouthColor.Circle;
                        if (detailMouth != null)
                        {
                            if (_mouthsList[i].DetailMouthBlack != null)
                            {
                                detailMouth.Black.sprite = _mouthsList[i].DetailMouthBlack;
                            }
                            else
                            {
                                // A mouth without a black layer hides that image instead of
                                // showing a stale or empty sprite.
                                detailMouth.Black.enabled = false;
                            }

                            detailMouth.Main.sprite = _mouthsList[i].DetailMouthMain;
                            detailMouth.Shadows.sprite = _mouthsList[i].DetailMouthShadows;
                            detailMouth.Highlights.sprite = _mouthsList[i].DetailMouthHighlights;
                            detailMouth.Outlines.sprite = _mouthsList[i].DetailMouthOutlines;
                            detailMouth.Darker.sprite = _mouthsList[i].DetailMouthDarker;

                            detailMouth.Black.color = mouthColor.Black;
                            detailMouth.Main.color = mouthColor.Main;
                            detailMouth.Shadows.color = mouthColor.Shadows;
                            detailMouth.Highlights.color = mouthColor.Highlights;
                            detailMouth.Outlines.color = mouthColor.Outlines;
                            detailMouth.Darker.color = mouthColor.Darker;
                        }
                    }

                    buttonImage.SetNativeSize();
                    buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
                    buttonImage.preserveAspect = true;

                    if (_mouthsList[i].IsPremium)
                    {
                        dollButtonBox.EnablePremiumIcon();
                        if (DollifyManager.Instance.Premium)
                        {
                            buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                        }
                        else
                        {
                            buttonScript.onClick.AddListener(delegate { OpenPremiumScreen(); });
                        }
                    }
                    else
                    {
                        buttonScript.onClick.AddListener(delegate { DoTask(buttonScript.DollEditFeature); });
                    }

                    _buttonCounter += 1;
                    numberOfButtonsInColumn += 1;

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
                }
            }
        }

        base.AddButtons();
    }

    public override void DoTask(DollFeatureScriptableObject pMouthObject)
    {
        // The selection is stored on the doll before the base class runs.
        Manager.CurrentDoll.Mouth = (MouthScriptableObject)pMouthObject;
        base.DoTask(pMouthObject);
    }

    /// <summary>
    /// Re-applies the mouth after a skin change. For a female, it walks the skin-compatible entries
    /// in list order and loads the one whose position equals _mouthCounter. With _mouthCounter = 2,
    /// the third match for the new skin is loaded. For a male, only the six layer colors are
    /// replaced by the new skin's MouthColor values, and the sprites stay as they are.
    /// </summary>
    public void FixMouthColor()
    {
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            int skincounter = 0;
            // Reloaded here so the search sees the same order of entries that FindMouthCounter
            // used.
            _mouthsList = Resources.LoadAll<MouthScriptableObject>(RESOURCES_FOLDER_PATH);
            for (int i = 0; i < _mouthsList.Length; i++)
            {
                if (_mouthsList[i].CompatibleSkins.Length > 0)
                {
                    for (int j = 0; j < _mouthsList[i].CompatibleSkins.Length; j++)
                    {
                        if (_mouthsList[i].CompatibleSkins[j] == Manager.CurrentDoll.Skin)
                        {
                            if (skincounter == _mouthCounter)
                            {
                                LoadFeature(_mouthsList[i]);

                                // Pushing both indices past their ends, together with the break,
                                // stops the outer loop too.
                                j = _mouthsList[i].CompatibleSkins.Length;
                                i = _mouthsList.Length;
                                break;
                            }
                            else
                            {
                                skincounter++;
                            }
                        }
                    }
                }
                else if (_mouthsList[i].FemaleObject)
                {
                    // Reached when a female mouth with no skin list comes before any match. That
                    // mouth is loaded, and the search stops.
                    LoadFeature(_mouthsList[i]);
                    i = _mouthsList.Length;
                    break;
                }
            }
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            // Male mouths keep their shape across skins, so only the layer colors depend on the
            // skin.
            DollMouthColorScriptableObject MouthColor = DollCreatorManager.Instance.CurrentDoll.Skin.MouthColor;

            _maleMouthDarker.color = MouthColor.Darker;
            _maleMouthOutlines.color = MouthColor.Outlines;
            _maleMouthHighlights.color = MouthColor.Highlights;
            _maleMouthShadows.color = MouthColor.Shadows;
            _maleMouthMain.color = MouthColor.Main;
            _maleMouthBlack.color = MouthColor.Black;
        }
    }

    /// <summary>
    /// Linear search by ScriptableID; the first match is returned, or null when no mouth has that
    /// ID.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        MouthScriptableObject mouth = null;
        for (int i = 0; i < _mouthsList.Length; i++)
        {
            if (_mouthsList[i].ScriptableID.Equals(pScriptableID))
            {
                mouth = _mouthsList[i];
                i = _mouthsList.Length;
                break;
            }
        }

        return mouth;
    }

    /// <summary>
    /// Stores the mouth on the doll, then shows only the layer set for the current gender before
    /// drawing it. The cast assumes pFeature is a MouthScriptableObject.
    /// </summary>
    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        MouthScriptableObject mouth = (MouthScriptableObject)pFeature;
        Manager.CurrentDoll.Mouth = mouth;


        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            Sprite sprite = mouth.MouthSprite;

            _maleMouth.SetActive(false);
            _femaleMouth.SetActive(true);
            ChangeMouth(sprite);

            // Recorded so that a later FixMouthColor can pick the same position for another skin.
            _mouthCounter = FindMouthCounter(mouth);
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            Sprite Darker = mouth.DetailMouthDarker;
            Sprite Outlines = mouth.DetailMouthOutlines;
            Sprite Highlights = mouth.DetailMouthHighlights;
            Sprite Shadows = mouth.DetailMouthShadows;
            Sprite Main = mouth.DetailMouthMain;
            Sprite Black = mouth.DetailMouthBlack;


            _femaleMouth.SetActive(false);
            _maleMouth.SetActive(true);
            // ChangeMouthDetail ends by calling FixMouthColor, so the new male layers are tinted
            // for the current skin in the same step.
            ChangeMouthDetail(Darker, Outlines, Highlights, Shadows, Main, Black);
        }


        base.LoadFeature(pFeature);
    }

    // changing of the actual mouth.sprite in female doll
    void ChangeMouth(Sprite pMouthSprite)
    {
        _femaleMouthImage.sprite = pMouthSprite;
    }

    /// <summary>
    /// Assigns the six male layer sprites, then tints them for the current skin.
    /// </summary>
    void ChangeMouthDetail(Sprite pMouthDarker, Sprite pMouthOutlines, Sprite pMouthHighlights, Sprite pMouthShadows, Sprite pMouthMain, Sprite pMouthBlack)
    {
        _maleMouthDarker.sprite = pMouthDarker;
        _maleMouthOutlines.sprite = pMouthOutlines;
        _maleMouthHighlights.sprite = pMouthHighlights;
        _maleMouthShadows.sprite = pMouthShadows;
        _maleMouthMain.sprite = pMouthMain;
        // The black layer is re-enabled whenever a sprite exists, because a previous mouth may
        // have disabled it.
        if (pMouthBlack != null)
        {
            _maleMouthBlack.sprite = pMouthBlack;
            _maleMouthBlack.enabled = true;
        }
        else
        {
            _maleMouthBlack.enabled = false;
        }

        FixMouthColor();
    }

    /// <summary>
    /// Counts the entries matching the current skin in list order, and returns the count reached
    /// when pDollMouth is met. If pDollMouth never matches, for example a mouth with an empty skin
    /// list, it returns the total number of matches instead.
    /// </summary>
    private int FindMouthCounter(MouthScriptableObject pDollMouth)
    {
        int skincounter = 0;
        for (int i = 0; i < _mouthsList.Length; i++)
        {
            if (_mouthsList[i].CompatibleSkins.Length > 0)
            {
                for (int j = 0; j < _mouthsList[i].CompatibleSkins.Length; j++)
                {
                    if (_mouthsList[i].CompatibleSkins[j] == Manager.CurrentDoll.Skin)
                    {
                        if (pDollMouth == _mouthsList[i])
                        {
                            Debug.Log("Current mouth number: " + skincounter);
                            return skincounter;
                        }

                        skincounter++;
                    }
                }
            }
        }
        return skincounter;
    }

    public override void Exit()
    {
        // Reset so the next AddButtons starts indexing from zero.
        _buttonCounter = 0;
        base.Exit();
    }
}
