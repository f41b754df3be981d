/*
 * Lets the user pick a freckles overlay for the current doll and adjust its opacity and an
 * optional mask layer. Awake loads every FrecklesScriptableObject from the Freckles resources
 * folder. AddButtons makes one button for each asset that matches the doll's gender, and a click
 * either applies the asset through DoTask or opens the premium screen. LoadFeature chooses the
 * female or male image and mask pair, then runs ChangeFreckles before LoadFrecklesTransparency.
 * SetTransparency, SetMaskTransparency and ToggleMask change only the on-screen images until
 * SaveFrecklesTransparency copies their state back to the doll.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class DollFrecklesPanel : DollEditPanel
{
    /// <summary>
    /// Gender-specific image and mask pairs. LoadFeature activates one image and points
    /// _frecklesImage and _frecklesMaskObject at the matching pair.
    /// </summary>
    [SerializeField]
    private Image _frecklesImageMale = null;
    [SerializeField]
    private GameObject _frecklesMaskObjectMale = null;
    [SerializeField]
    private Image _frecklesImageFemale = null;
    [SerializeField]
    private GameObject _frecklesMaskObjectFemale = null;

    /// <summary>
    /// Slider handle whose x position FixTransparencyDragger sets; its parent RectTransform serves
    /// as the track.
    /// </summary>
    [SerializeField]
    private GameObject _frecklesTransparencyDragger = null;

    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Freckles";

    /// <summary>
    /// The active image and mask chosen by LoadFeature. Every transparency and mask method reads
    /// them, so LoadFeature must run first.
    /// </summary>
    private Image _frecklesImage;
    private GameObject _frecklesMaskObject;
    private FrecklesScriptableObject[] _frecklesList;

    public override void Awake()
    {
        base.Awake();
        // Loaded once; the array order is the order buttons are created and the order
        // GetFeatureFromID searches.
        _frecklesList = Resources.LoadAll<FrecklesScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Freckles;
        _scrolling.RemoveButtons();
        // A spacing of 160 replaces the 55 that Exit restores, and the colour button shown here is
        // hidden again in Exit.
        _layoutOne.spacing = 160f;
        _layoutTwo.spacing = 160f;
        _colorButton.SetActive(true);
        
        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Freckles;
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {
        // Spacing is set here as well as in Initialize, so the wider layout holds whichever of the
        // two runs.
        _layoutOne.spacing = 160f;
        _layoutTwo.spacing = 160f;

        // Buttons fill row one and row two in blocks of _itemsPerScreen. With _itemsPerScreen 3
        // and seven matching assets, buttons 1-3 go to row one, 4-6 to row two and 7 back to row
        // one, leaving _buttonsOnTop at 4.
        int itemsInCurrentScreen = 0;
        bool flipScreen = true;
        int countElements = 0;

        for (int i = 0; i < _frecklesList.Length; i++)
        {
            bool itemIsCorrectGender = false;

            // An asset is shown only if its flag for the doll's current gender is set; for any
            // other gender value no button is made.
            if ((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female &&
               _frecklesList[i].FemaleObject) ||
               (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male &&
               _frecklesList[i].MaleObject))
            {
                itemIsCorrectGender = true;
            }

            if (itemIsCorrectGender)
            {
                // countElements indexes the button just added, which holds only while
                // _panelButtonObjects is empty when the loop starts.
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

                DollButtonBox _buttonBox =
                    _panelButtonObjects[countElements].GetComponent<DollButtonBox>();
                _buttonBox.Initialize(DollButtonBox.ShadowType.six);

                GameObject _button = _buttonBox.Button;

                Image _buttonImage = _buttonBox.ButtonImage;
                _buttonImage.sprite = _frecklesList[i].FrecklesIcon;
                _buttonImage.preserveAspect = true;
                _buttonImage.SetNativeSize();
                _buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
                _buttonImage.preserveAspect = true;

                DollEditButton buttonScript = _button.GetComponent<DollEditButton>();
                // The listeners read DollEditFeature at click time, so the asset stored here is
                // what DoTask receives.
                buttonScript.DollEditFeature = _frecklesList[i];

                // Free assets apply on click, and so do premium assets when the user is premium.
                // Otherwise a premium asset shows the premium icon and opens the premium screen.
                // Premium state is checked once, when the button is built.
                if (_frecklesList[i].IsPremium)
                {
                    if (PremiumManager.CheckIfPremium())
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
                // A full screen flips the target row and restarts the count.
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
    

    /// <summary>
    /// A narrower spacing of 110 and side padding of -20 pack both rows more tightly on very tall
    /// screens.
    /// </summary>
    public override void FixButtonsForSuperTall()
    {
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -20;

        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 110f;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        _viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -20;
    }

    public override void DoTask(DollFeatureScriptableObject pFrecklesObject)
    {
        // The cast throws if a feature of another type is passed.
        Manager.CurrentDoll.Freckles = (FrecklesScriptableObject)pFrecklesObject;
        base.DoTask(pFrecklesObject);
    }

    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        FrecklesScriptableObject featureToLoad = null;

        // Linear search returning the first asset whose ScriptableID matches, or null when none
        // does.
        for (int i = 0; i < _frecklesList.Length; i++)
        {
            if (_frecklesList[i].ScriptableID.Equals(pScriptableID))
            {
                featureToLoad = _frecklesList[i];
                i = _frecklesList.Length;
                break;
            }
        }

        return featureToLoad;
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        FrecklesScriptableObject feature = (FrecklesScriptableObject)pFeature;
        Manager.CurrentDoll.Freckles = feature;
        Sprite _frecklesSprite = feature.FrecklesSprite;

        // If the gender is neither value, the image and mask chosen by an earlier call stay in
        // use.
        if(DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _frecklesImageFemale.gameObject.SetActive(true);
            _frecklesImageMale.gameObject.SetActive(false);
            _frecklesImage = _frecklesImageFemale;
            _frecklesMaskObject = _frecklesMaskObjectFemale;
        }
        else if(DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _frecklesImageFemale.gameObject.SetActive(false);
            _frecklesImageMale.gameObject.SetActive(true);
            _frecklesImage = _frecklesImageMale;
            _frecklesMaskObject = _frecklesMaskObjectMale;
        }

        // ChangeFreckles hides both layers when the asset has no sprite. LoadFrecklesTransparency
        // then sets the mask's active state from the saved flag.
        ChangeFreckles(_frecklesSprite);
        LoadFrecklesTransparency();
        base.LoadFeature(pFeature);
    }

    public void LoadFrecklesTransparency()
    {

        Debug.Log("Mask active: " + DollCreatorManager.Instance.CurrentDoll.FrecklesMaskActive.ToString());
        Debug.Log("Current doll transparency: " + DollCreatorManager.Instance.CurrentDoll.FrecklesTransparency);
        Debug.Log("Current doll mask transparency: " + DollCreatorManager.Instance.CurrentDoll.FrecklesMaskTransparency);


        // The mask is shown or hidden from the saved flag, whatever sprite was chosen.
        _frecklesMaskObject.SetActive(DollCreatorManager.Instance.CurrentDoll.FrecklesMaskActive);

        // The saved transparency is a 0-1 alpha scaled to a byte: 0.5 gives 127.5, which the cast
        // truncates to 127. Only alpha changes; the image's RGB is kept.
        float frecklesTransparencyPercentage = DollCreatorManager.Instance.CurrentDoll.FrecklesTransparency;
        Color32 currentOpacityObj = _frecklesImage.color;
        Debug.Log("Transparency converted: " + (byte)(frecklesTransparencyPercentage * 255f));
        Color32 newOpacityObj = new Color32(currentOpacityObj.r, currentOpacityObj.g, currentOpacityObj.b, (byte)(frecklesTransparencyPercentage * 255f));
        _frecklesImage.color = newOpacityObj;

        // The mask alpha is restored the same way from its own saved value.
        float maskTransparencyPercentage = DollCreatorManager.Instance.CurrentDoll.FrecklesMaskTransparency;
        Color32 currentOpacityMaskObj = _frecklesMaskObject.GetComponent<Image>().color;
        Debug.Log("Mask transparency converted: " + (byte)(maskTransparencyPercentage* 255f));
        Color32 newOpacityMaskObj = new Color32(currentOpacityMaskObj.r, currentOpacityMaskObj.g, currentOpacityMaskObj.b, (byte)(maskTransparencyPercentage* 255f));
        _frecklesMaskObject.GetComponent<Image>().color = newOpacityMaskObj;

        Debug.Log("Object transparency: " + _frecklesImage.color.a);
        Debug.Log("Mask object transparency: " + _frecklesMaskObject.GetComponent<Image>().color.a);

        // Moves the slider handle to match the alphas just applied.
        FixTransparencyDragger();
    }

    private void FixTransparencyDragger()
    {
        Debug.Log("FIXING TRANSPARENCY DRAGGER");
        float transparency = _frecklesImage.color.a;
        float transparencyMask = _frecklesMaskObject.GetComponent<Image>().color.a;
        Debug.Log("Image transparency: " + transparency);
        Debug.Log("Image mask transparency: " + transparencyMask);

        // Positions are in the track's local space, from rect.xMin to rect.xMax.
        RectTransform lineRect = (RectTransform)_frecklesTransparencyDragger.transform.parent;

        float startPosX = lineRect.rect.xMin;

        float endPosX = lineRect.rect.xMax;

        // Each alpha contributes half, so the handle sits at the average of image and mask alpha
        // along the track.
        float posImgPercentage = transparency * 0.5f;
        float posImgMaskPercentage = transparencyMask * 0.5f;
        float totalPercentage = posImgPercentage + posImgMaskPercentage;

        float scaleX = endPosX - startPosX;

        // For a track from -100 to 100 with image alpha 1 and mask alpha 0, the total is 0.5 and
        // the width is 200, so the handle lands at 0. Only x changes; y is kept.
        float finalPosition = scaleX * totalPercentage + startPosX;

        Debug.Log("Position = " + finalPosition);

        _frecklesTransparencyDragger.transform.localPosition = new Vector2(finalPosition, _frecklesTransparencyDragger.transform.localPosition.y);
    }

    public void ToggleMask(bool pToggle)
    {
        _frecklesMaskObject.SetActive(pToggle);
    }

    /// <summary>
    /// Takes a 0-255 alpha; the byte cast keeps only the low eight bits of larger or negative
    /// values. The doll is not updated until SaveFrecklesTransparency.
    /// </summary>
    public void SetTransparency(int pTransparency)
    {
        Color32 currentColor = _frecklesImage.color;
        Color32 newColor = new Color32(currentColor.r, currentColor.g, currentColor.b, (byte)pTransparency);
        _frecklesImage.color = newColor;
    }

    /// <summary>
    /// Same as SetTransparency, applied to the mask image.
    /// </summary>
    public void SetMaskTransparency(int pTransparency)
    {
        Color32 currentColor = _frecklesMaskObject.GetComponent<Image>().color;
        Color32 newColor = new Color32(currentColor.r, currentColor.g, currentColor.b, (byte)pTransparency);
        _frecklesMaskObject.GetComponent<Image>().color = newColor;
    }

    public void SaveFrecklesTransparency()
    {
        // Alphas are read back as 0-1 floats, the form LoadFrecklesTransparency expects.
        DollCreatorManager.Instance.CurrentDoll.FrecklesMaskActive = _frecklesMaskObject.activeSelf;
        DollCreatorManager.Instance.CurrentDoll.FrecklesTransparency = _frecklesImage.color.a;
        DollCreatorManager.Instance.CurrentDoll.FrecklesMaskTransparency = _frecklesMaskObject.GetComponent<Image>().color.a;
        Debug.Log("SAVED FRECKLES TRANSPARENCY");
        Debug.Log("Freckles mask active? " + DollCreatorManager.Instance.CurrentDoll.FrecklesMaskActive.ToString());
        Debug.Log("Freckles Transparency: " + DollCreatorManager.Instance.CurrentDoll.FrecklesTransparency);
        Debug.Log("Freckles Mask Transparency: " + DollCreatorManager.Instance.CurrentDoll.FrecklesMaskTransparency);
    }

    private void ChangeFreckles(Sprite pFrecklesSprite)
    {
        // The mask always shows the same sprite as the freckles image. Without a sprite both
        // layers are hidden. With one, only the image is activated and the mask's active state is
        // left to the caller.
        _frecklesImage.sprite = pFrecklesSprite;
        _frecklesMaskObject.GetComponent<Image>().sprite = _frecklesImage.sprite;

        if (_frecklesImage.sprite == null)
        {
            _frecklesImage.gameObject.SetActive(false);
            _frecklesMaskObject.SetActive(false);
        }
        else
        {
            _frecklesImage.gameObject.SetActive(true);
        }
    }

    public override void Exit()
    {
        // Restores the default spacing and hides the colour button shown by Initialize.
        _layoutOne.spacing = 55f;
        _layoutTwo.spacing = 55f;
        _colorButton.SetActive(false);
        base.Exit();
    }
}
