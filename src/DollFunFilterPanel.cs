/*
 * Lets the user pick a fun filter overlay for the current doll. Awake loads every
 * FunFilterScriptableObject from the Filters resources folder and calls SetObjectsStrings on each.
 * Icon and filter sprites are loaded later by resource path, so a path that does not resolve gives
 * a null sprite. AddButtons builds gender-matching 200 by 200 buttons in two alternating rows, and
 * a click applies the filter through DoTask or opens the premium screen. LoadFeature records the
 * filter on the doll and shows its sprite, or hides the filter image when there is none.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class DollFunFilterPanel : DollEditPanel
{
    /// <summary>
    /// The overlay image that shows the chosen filter; ChangeFunFilter hides it when the sprite is
    /// null.
    /// </summary>
    [SerializeField]
    private Image _funFilterImage = null;
    /// <summary>
    /// The vertical layout holding the rows. Initialize and AddButtons widen it, and Exit resets
    /// its spacing and top padding to 0.
    /// </summary>
    [SerializeField]
    private VerticalLayoutGroup _content = null;

    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Filters";

    private FunFilterScriptableObject[] _funFilterList;

    public override void Awake()
    {
        base.Awake();
        _funFilterList = Resources.LoadAll<FunFilterScriptableObject>(RESOURCES_FOLDER_PATH);

        // Runs once for each loaded asset, before any button or lookup reads its strings.
        for (int i = 0; i < _funFilterList.Length; i++)
        {
            _funFilterList[i].SetObjectsStrings();
        }
    }

    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.FunFilter;
        _scrolling.DoCheck = true;
        // A spacing of 190 replaces the 55 that Exit restores.
        _layoutOne.spacing = 190f;
        _layoutTwo.spacing = 190f;
        _content.spacing = 50f;
        _content.padding.top = 15;
        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.FunFilter;
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        _layoutOne.spacing = 190f;
        _layoutTwo.spacing = 190f;
        _content.spacing = 50f;
        _content.padding.top = 15;

        // Blocks of _itemsPerScreen buttons alternate between row one and row two, and
        // _buttonsOnTop counts those placed in row one. With 2 per screen and five matches, rows
        // get 1-2, 3-4, then 5.
        int itemsInCurrentScreen = 0;
        bool flipScreen = true;
        int countElements = 0;

        for (int i = 0; i < _funFilterList.Length; i++)
        {
            bool itemIsCorrectGender = false;

            // Only assets flagged for the doll's current gender get a button.
            if ((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female &&
               _funFilterList[i].FemaleObject) ||
               (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male &&
               _funFilterList[i].MaleObject))
            {
                itemIsCorrectGender = true;
            }

            if (itemIsCorrectGender)
            {
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));

                if (flipScreen)
                {
                    _panelButtonObjects[countElements].transform.SetParent(_viewportContentTransformOne, false);
                    _buttonsOnTop++;
                }
                else
                {
                    _panelButtonObjects[countElements].transform.SetParent(_viewportContentTransformTwo, false);
                }

                // Each button is forced to 200 by 200 whatever the prefab's size.
                _panelButtonObjects[countElements].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);

                DollButtonBox _buttonBox =
                    _panelButtonObjects[countElements].GetComponent<DollButtonBox>();
                _buttonBox.Initialize(DollButtonBox.ShadowType.eight);

                GameObject _button = _buttonBox.Button;

                Image _buttonImage = _buttonBox.ButtonImage;

                // FunFilterIcon is a resource path; SetNativeSize then sizes the image to the
                // loaded sprite.
                _buttonImage.sprite = Resources.Load<Sprite>(_funFilterList[i].FunFilterIcon);
                _buttonImage.SetNativeSize();
                _buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
                _buttonImage.preserveAspect = true;

                DollEditButton buttonScript = _button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _funFilterList[i];

                // Premium filters apply on click only when DollifyManager reports premium at build
                // time. Otherwise the button shows the premium icon and opens the premium screen.
                if (_funFilterList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium)
                    {
                        buttonScript.onClick.AddListener(delegate
                        {
                            DoTask(buttonScript.DollEditFeature);
                        });
                    }
                    else
                    {
                        _buttonBox.EnablePremiumIcon();

                        buttonScript.onClick.AddListener(delegate
                        {
                            OpenPremiumScreen();
                        });
                    }
                }
                else
                {
                    buttonScript.onClick.AddListener(delegate
                    {
                        DoTask(buttonScript.DollEditFeature);
                    });
                }

                itemsInCurrentScreen++;
                if (itemsInCurrentScreen == _itemsPerScreen)
                {
                    itemsInCurrentScreen = 0;

                    if (flipScreen)
                    {
                        flipScreen = false;
                    }
                    else
                    {
                        flipScreen = true;
                    }
                }

                countElements++;
            }
        }

        base.AddButtons();
    }

    public override void FixButtonsForSuperTall()
    {
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        FunFilterScriptableObject featureToLoad = null;

        // Returns the first asset with a matching ScriptableID, or null.
        for (int i = 0; i < _funFilterList.Length; i++)
        {
            if (_funFilterList[i].ScriptableID.Equals(pScriptableID))
            {
                featureToLoad = _funFilterList[i];
                i = _funFilterList.Length;
                break;
            }
        }

        return featureToLoad;
    }


    public override void DoTask(DollFeatureScriptableObject pFunFilterObject)
    {
        // The cast throws if a feature of another type is passed.
        Manager.CurrentDoll.FunFilter = (FunFilterScriptableObject)pFunFilterObject;
        base.DoTask(pFunFilterObject);
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        FunFilterScriptableObject _funFilterObject = (FunFilterScriptableObject)pFeature;
        Manager.CurrentDoll.FunFilter = _funFilterObject;
        // Resources.Load returns null when no sprite exists at the path, which ChangeFunFilter
        // treats as no filter.
        Sprite _funFilterSprite = Resources.Load<Sprite>(_funFilterObject.FunFilterSprite);
        ChangeFunFilter(_funFilterSprite);
        base.LoadFeature(pFeature);
    }

    private void ChangeFunFilter(Sprite pFunFilterSprite)
    {
        // The sprite is assigned in both branches, so a null clears the previous filter before the
        // image is hidden.
        if (pFunFilterSprite != null)
        {
            _funFilterImage.sprite = pFunFilterSprite;
            _funFilterImage.gameObject.SetActive(true);
        }
        else
        {
            _funFilterImage.sprite = pFunFilterSprite;
            _funFilterImage.gameObject.SetActive(false);
        }

    }

    public override void Exit()
    {
        // Restores the default row spacing and removes the content spacing and padding set on
        // open.
        _layoutOne.spacing = 55f;
        _layoutTwo.spacing = 55f;
        _content.spacing = 0f;
        _content.padding.top = 0;
        base.Exit();
    }
}
