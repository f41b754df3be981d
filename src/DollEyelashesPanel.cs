/*
 * Handles the eyelashes part of the doll editor: it loads all eyelash assets in Awake, lists the
 * ones for the doll's gender as buttons in a single row, and shows the chosen eyelashes on the
 * male or female image. GetFeatureFromID both finds an asset by ID and selects which gender image
 * is active and referenced. LoadFeature then writes to that image, so the lookup has to come
 * first, or _eyelashesImage is still unset.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class DollEyelashesPanel : DollEditPanel
{
    [SerializeField]
    private Image _eyelashesImageFemale;
    [SerializeField]
    private Image _eyelashesImageMale;

    /// <summary>
    /// The gender image chosen in GetFeatureFromID; it is null until that method runs.
    /// </summary>
    private Image _eyelashesImage;

    [SerializeField]
    private const string RESOURCES_FOLDER_PATH = "Eyelashes";

    private EyelashesScriptableObject[] _eyelashesList;

    public override void Awake()
    {
        base.Awake();

        //Load EyelashesScriptableObjects from the path to this field
        _eyelashesList = Resources.LoadAll<EyelashesScriptableObject>(RESOURCES_FOLDER_PATH);
    }

    public override void Initialize()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Eyelashes;
        _scrolling.RemoveButtons(); //So we can add again without repeating images

        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        _currentSelectedDollFeature = Manager.CurrentDoll.Eyelashes;
        base.SetCurrentSelectedDollFeature();
    }

    /// <summary>
    /// Unlike the two-row panels, this puts every button under the first content transform, with no
    /// row switching.
    /// </summary>
    public override void AddButtons()
    {
        int _buttonCounter = 0;
        for (int i = 0; i < _eyelashesList.Length; i++)
        {
            bool _matchesGender = false;

            if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
            {
                if (_eyelashesList[i].FemaleObject == true)
                {
                    _matchesGender = true;
                }
            }
            else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
            {
                if (_eyelashesList[i].MaleObject == true)
                {
                    _matchesGender = true;
                }
            }

            if (_matchesGender == true)
            {
                // _buttonCounter is also the index of the new object, which holds only while
                // _panelButtonObjects started empty.
                _panelButtonObjects.Add(Instantiate(_buttonPrefab));
                _panelButtonObjects[_buttonCounter].transform.SetParent(_viewportContentTransformOne, false);

                DollButtonBox buttonBox = _panelButtonObjects[_buttonCounter].GetComponent<DollButtonBox>();
                buttonBox.Initialize(DollButtonBox.ShadowType.eight);

                GameObject button = buttonBox.Button;

                Image buttonImage = buttonBox.ButtonImage;
                buttonImage.sprite = _eyelashesList[i].EyelashesIcon;
                buttonImage.preserveAspect = true;
                buttonImage.SetNativeSize();
                buttonImage.transform.localPosition = new Vector3(0.5f, 0.5f, 0.0f);
                buttonImage.preserveAspect = true;

                DollEditButton buttonScript = button.GetComponent<DollEditButton>();
                buttonScript.DollEditFeature = _eyelashesList[i];

                // For a non-premium user, a premium asset shows the badge and opens the premium
                // screen instead of applying the eyelashes.
                if (_eyelashesList[i].IsPremium)
                {
                    if (DollifyManager.Instance.Premium == true)
                    {
                        // The lambda captures this iteration's buttonScript, so each click applies
                        // its own button's feature.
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
            }
        }

        base.AddButtons();
    }

    public override void DoTask(DollFeatureScriptableObject pEyelashesObject)
    {
        Manager.CurrentDoll.Eyelashes = (pEyelashesObject as EyelashesScriptableObject);
        base.DoTask(pEyelashesObject);
    }

    /// <summary>
    /// Returns null when no asset has the ID, but switches the gender image in either case.
    /// </summary>
    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {
        EyelashesScriptableObject scriptable = null;

        //Find the corresponding Eyelashes scriptable for the ID
        for (int i = 0; i < _eyelashesList.Length; i++)
        {
            if (_eyelashesList[i].ScriptableID.Equals(pScriptableID) == true)
            {
                scriptable = _eyelashesList[i];
                i = _eyelashesList.Length;
                break;
            }
        }

        //Get the right eyelashes images for the doll's gender
        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            _eyelashesImageMale.gameObject.SetActive(false);
            _eyelashesImageFemale.gameObject.SetActive(true);
            _eyelashesImage = _eyelashesImageFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _eyelashesImageMale.gameObject.SetActive(true);
            _eyelashesImageFemale.gameObject.SetActive(false);
            _eyelashesImage = _eyelashesImageMale;
        }

        return scriptable;
    }

    /// <summary>
    /// Runs the base class first, then applies the asset. A null feature only logs and leaves the
    /// doll's eyelashes unchanged.
    /// </summary>
    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {
        base.LoadFeature(pFeature);

        if (pFeature != null)
        {
            EyelashesScriptableObject _tempEyelashes = (pFeature as EyelashesScriptableObject);
            Manager.CurrentDoll.Eyelashes = _tempEyelashes;

            Sprite _eyelashesSprite = _tempEyelashes.EyelashesSprite;
            ChangeEyelashes(_eyelashesSprite);
        }
        else
            Debug.Log("Can't find eyelashes!");
    }

    /// <summary>
    /// A null sprite hides the image, so an asset without a sprite shows no eyelashes; any other
    /// sprite re-enables the image before it is assigned.
    /// </summary>
    private void ChangeEyelashes(Sprite pEyelashesSprite)
    {
        if (pEyelashesSprite == null)
        {
            _eyelashesImage.enabled = false;
            return;
        }

        _eyelashesImage.enabled = true;
        _eyelashesImage.sprite = pEyelashesSprite;
    }

    public override void Exit()
    {
        base.Exit();
    }
}
