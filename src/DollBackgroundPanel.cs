using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the doll editor's background choice. Preset backgrounds come from Resources as buttons
/// filtered by the doll's gender, and a custom photo comes from a file path. The current image's
/// position, scale, size, rotation and custom flag are copied onto
/// DollCreatorManager.Instance.CurrentDoll.
/// </summary>
public class DollBackgroundPanel : DollEditPanel
{
	#region Inspector assigned
	/// <summary>
	/// The one Image whose sprite, local position, scale, size delta and z rotation every method
	/// here sets and copies onto the current doll.
	/// </summary>
	[SerializeField] private Image _backgroundImage;
	[SerializeField] private VerticalLayoutGroup _content;
	/// <summary>
	/// Folder under a Resources directory that Awake loads every BackgroundScriptableObject from.
	/// </summary>
	[SerializeField] private const string RESOURCES_FOLDER_PATH = "Backgrounds";
	[SerializeField] private GameObject _customBackgroundButton;
	[SerializeField] private BackgroundInput _backgroundInput;
	[SerializeField] private BackgroundScaler _backgroundScaler;
	[SerializeField] private GameObject _customBackgroundTutorialCanvas;
	[SerializeField] private Sprite _customBackgroundButtonUploadDefault;
	[SerializeField] private Sprite _customBackgrounButtonUploadSelected;
	[SerializeField] private Sprite _customBackgroundButtonCheckDefault;
	[SerializeField] private Sprite _customBackgroundButtonCheckSelected;
	[SerializeField] private GameObject _choiceModalPanel;
	[SerializeField] private Animator _modalAnimator;
	[SerializeField] private GameObject _modalBackButton;
	[SerializeField] private GameObject _blurButtonIcon;
	[SerializeField] private GameObject _rotateButton;
	[SerializeField] private Transform _toolsOverlayTransform;
	#endregion

	#region Private non-serialized
	/// <summary>
	/// Exit copies the gesture input's AcceptInput here just before switching it off, so callers
	/// can tell whether input was live when the panel closed.
	/// </summary>
	private bool _inputBeforeExit;
	private static string CUSTOM_BACKGROUND_TUTORIAL_STRING = "DoneBackgroundTutorial";
	public bool InputBeforeExit { get { return _inputBeforeExit; } set { _inputBeforeExit = value; } }
	private BackgroundBlur _backgroundBlur;
	private GameObject _customBackgroundButtonObject;
	private Button _customBackgroundButtonButton;
	private Image _customBackgroundButtonImage;
	/// <summary>
	/// Filled once in Awake. AddButtons builds buttons from it and GetFeatureFromID searches it, so
	/// an empty Resources folder gives no preset buttons and every lookup returns null.
	/// </summary>
	private BackgroundScriptableObject[] _backgroundList;
	private string _currentCustomBackgroundPath;
	private CustomBackgroundButton _customBackgroundButtonScript;
	private Sprite _currentCustomBackgroundSprite;
	/// <summary>
	/// Only ever assigned true in this class, by each of the three methods that show a custom
	/// sprite.
	/// </summary>
	private bool _overwriteCustom;
	/// <summary>
	/// True from Initialize until Exit. LoadCustomBackground turns on gestures and the rotate
	/// button only while it is set, so a load while the panel is closed leaves input off.
	/// </summary>
	private bool _initialized;
	#endregion

	public override void Awake()
	{
		base.Awake();
		_backgroundList = Resources.LoadAll<BackgroundScriptableObject>(RESOURCES_FOLDER_PATH);

		for (int i = 0; i < _backgroundList.Length; i++)
		{
			// Runs on every loaded asset before any button or lookup reads its string fields.
			_backgroundList[i].SetObjectsStrings();
		}

		// Taken from this same GameObject; SetBackgroundBlur calls it directly.
		_backgroundBlur = GetComponent<BackgroundBlur>();
	}

	public override void Initialize()
	{
		// The selection is set before base.Initialize runs, so the base class sees this doll's
		// background.
		_currentSelectedDollFeature = Manager.CurrentDoll.Background;

		_scrolling.DoCheck = true;
		_initialized = true;
		// Moving the overlay to the last sibling makes it draw over the other children of its
		// parent.
		_toolsOverlayTransform.SetAsLastSibling();
		base.Initialize();
		// These spacings hold only while the panel is open; Exit puts back 55, 55 and 0.
		_layoutOne.spacing = 28.0f;
		_layoutTwo.spacing = 28.0f;
		_content.spacing = -92f;

		// Pinch, drag and rotate controls only make sense on a custom photo, so they follow the
		// doll's saved custom flag.
		if (DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground)
		{
			_backgroundInput.AcceptInput = true;
			_rotateButton.SetActive(true);
		}
		else
		{
			_backgroundInput.AcceptInput = false;
			_rotateButton.SetActive(false);
		}

		_blurButtonIcon.SetActive(true);
		// Paired with EndGestures in Exit; the two must stay balanced across open and close.
		_backgroundInput.CreateGestures();
	}

	public override void SetCurrentSelectedDollFeature()
	{
		_currentSelectedDollFeature = Manager.CurrentDoll.Background;
		base.SetCurrentSelectedDollFeature();
	}

	public override void AddButtons()
	{
		int _resetItemsPerScreen = 0;
		bool _firstLayoutGroup = true;
		// The custom upload button is always the first child of container one, and it counts
		// toward _buttonsOnTop even though it is not in _panelButtonObjects.
		var customButtonObject = Instantiate(_customBackgroundButton);
		customButtonObject.transform.SetParent(_viewportContentTransformOne, false);
		var customButtonScript = customButtonObject.GetComponent<CustomBackgroundButton>();
		_customBackgroundButtonScript = customButtonScript;
		customButtonScript.BackgroundPanel = this;
		// Expects the prefab's first child to carry the icon Image.
		_customBackgroundButtonImage = customButtonObject.transform.GetChild(0).GetComponent<Image>();
		_customBackgroundButtonButton = customButtonObject.GetComponent<Button>();
		_customBackgroundButtonObject = customButtonObject;
		_buttonsOnTop++;
		// Counts only assets that matched the gender, so it is the index into _panelButtonObjects,
		// while j indexes _backgroundList.
		int _listIndex = 0;

		for (int j = 0; j < _backgroundList.Length; j++)
		{
			bool _dollGenderMatch = false;
			// An asset flagged for both genders appears for either doll; one flagged for neither
			// never gets a button.
			if ((DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female && _backgroundList[j].FemaleObject) ||
				(DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male && _backgroundList[j].MaleObject))
			{
				_dollGenderMatch = true;
			}

			if (_dollGenderMatch)
			{
				_panelButtonObjects.Add(Instantiate(_buttonPrefab));

				if (_firstLayoutGroup)
				{
					_panelButtonObjects[_listIndex].transform.SetParent(_viewportContentTransformOne, false);
					_buttonsOnTop++;
				}
				else
					_panelButtonObjects[_listIndex].transform.SetParent(_viewportContentTransformTwo, false);

				var buttonBox = _panelButtonObjects[_listIndex].GetComponent<DollButtonBox>();
				buttonBox.Initialize(DollButtonBox.ShadowType.eight);
				buttonBox.ActivateAdditionalIcons = false;
				var button = buttonBox.Button;
				var buttonImage = buttonBox.ButtonImage;
				buttonImage.sprite = Resources.Load<Sprite>(_backgroundList[j].BackgroundIcon);
				buttonImage.preserveAspect = true;
				var buttonScript = button.GetComponent<DollEditButton>();
				buttonScript.DollEditFeature = _backgroundList[j];

				// Premium status is read once, when the buttons are built. A non-premium user gets
				// the premium icon and a click that opens the premium screen instead of applying
				// the background.
				if (_backgroundList[j].IsPremium)
				{
					if (DollifyManager.Instance.Premium)
					{
						// buttonScript is a fresh local on each pass, so each lambda applies its
						// own button's asset.
						buttonScript.onClick.AddListener(() => { DoTask(buttonScript.DollEditFeature); });
					}
					else
					{
						buttonBox.EnablePremiumIcon();
						buttonScript.onClick.AddListener(() => { OpenPremiumScreen(); });
					}
				}
				else
				{
					buttonScript.onClick.AddListener(() => { DoTask(buttonScript.DollEditFeature); });
				}

				_resetItemsPerScreen++;
				// Buttons go in runs of _itemsPerScreen, alternating containers. With
				// _itemsPerScreen 3 and five matches, the first three go to container one
				// (_buttonsOnTop ends at 4) and the last two go to container two.
				if (_resetItemsPerScreen == _itemsPerScreen)
				{
					_resetItemsPerScreen = 0;
					if (_firstLayoutGroup)
						_firstLayoutGroup = false;
					else
						_firstLayoutGroup = true;
				}

				_listIndex++;
			}
		}

		if (DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground)
		{
			SetBackgroundButtonActive();
		}
		else
		{
			SetBackgroundButtonInactive();
		}

		base.AddButtons();
	}

	public override void DoTask(DollFeatureScriptableObject pBackgroundObject)
	{
		// The cast expects callers to pass a BackgroundScriptableObject; the doll is updated
		// before the base handling runs.
		Manager.CurrentDoll.Background = (BackgroundScriptableObject) pBackgroundObject;
		base.DoTask(pBackgroundObject);
	}
	
	public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
	{
		// Linear search; the first asset whose ScriptableID equals the argument wins, and null is
		// returned when none does.
		BackgroundScriptableObject _foundFeature = null;

		for (int i = 0; i < _backgroundList.Length; i++)
		{
			if (_backgroundList[i].ScriptableID.Equals(pScriptableID))
			{
				_foundFeature = _backgroundList[i];
				break;
			}
		}

		return _foundFeature;
	}

	public override void LoadFeature(DollFeatureScriptableObject pFeature)
	{
		Debug.Log("LOADING BACKGROUND FEATURE");
		Debug.Log("Is doll using custom background? " + DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground);
		// Once this panel has shown a custom image, _overwriteCustom makes later feature loads
		// apply the preset even while the doll's custom flag is still true. A custom image whose
		// file is gone also falls back to the preset.
		if (!DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground || _overwriteCustom || !File.Exists(DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPath))
		{
			Debug.Log("Doll is using normal background");
			var _backgroundSO = (BackgroundScriptableObject)pFeature;
			Manager.CurrentDoll.Background = _backgroundSO;
			// BackgroundSprite is a Resources path, loaded on each call.
			var _backgroundSprite = Resources.Load<Sprite>(_backgroundSO.BackgroundSprite);
			ChangeBackground(_backgroundSprite);
			// Called after the sprite swap so the scaler works on the new image.
			_backgroundScaler.FixBackgroundScale();
		}
		else
		{
			Debug.Log("Doll is using custom background");
			LoadCustomBackground(DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPath);
		}

		base.LoadFeature(pFeature);
	}

	/// <summary>
	/// Choosing a preset clears the doll's custom flag, turns off gestures and rotation, and resets
	/// the rotation to zero, which is also written back to the doll.
	/// </summary>
	public void ChangeBackground(Sprite pBackgroundSprite)
	{
		Debug.Log("Changing background");
		_backgroundImage.sprite = pBackgroundSprite;
		_backgroundInput.AcceptInput = false;
		_rotateButton.SetActive(false);
		DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground = false;
		ResetRotation();
		SetBackgroundButtonInactive();
	}

	public void LoadCustomBackground(string pPath)
	{
		Debug.Log("Loading custom background");
		// An empty path leaves the current image, flags and input untouched.
		if (pPath != "")
		{
			Debug.Log("File: " + pPath);
			// NativeGallery reads the file into a readable texture without mipmaps, shrunk so its
			// larger side is at most 720 pixels.
			var _loadedImage = NativeGallery.LoadImageAtPath(pPath, 720, false, false, false);
			Debug.Log("IMAGE LOADED");
			Debug.Log("Width: " + _loadedImage.width);
			Debug.Log("Height: " + _loadedImage.height);
			// The sprite covers the whole texture with a centred pivot, so saved positions and
			// rotations act about the image centre.
			Sprite _tempSprite = Sprite.Create(_loadedImage, new Rect(0.0f, 0.0f, _loadedImage.width, _loadedImage.height), new Vector2(0.5f, 0.5f));
			_currentCustomBackgroundSprite = _tempSprite;
			_backgroundImage.sprite = _tempSprite;

			Debug.Log("Saved background local position: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition);
			Debug.Log("Saved background local scale: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale);
			// Restores the placement the user last saved for this doll instead of keeping the
			// preset layout.
			_backgroundImage.transform.localPosition = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition;
			_backgroundImage.transform.localScale = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale;
			_backgroundImage.GetComponent<RectTransform>().sizeDelta = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundSizeDelta;
			Debug.Log("New background local position: " + _backgroundImage.transform.localPosition);
			Debug.Log("New background local scale: " + _backgroundImage.transform.localScale);

			_overwriteCustom = true;
			if (_initialized)
			{
				_backgroundInput.AcceptInput = true;
				_rotateButton.SetActive(true);
			}
			SetBackgroundButtonActive();
		}
	}

	/// <summary>
	/// Shows the custom sprite cached earlier again without reading the file, then re-saves the
	/// placement. If no custom sprite has been shown yet, it does nothing.
	/// </summary>
	public void ReturnToCustomBackground()
	{
		if (_currentCustomBackgroundSprite != null)
		{
			_backgroundImage.sprite = _currentCustomBackgroundSprite;
			Debug.Log("Saved background local position: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition);
			Debug.Log("Saved background local scale: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale);
			_backgroundImage.transform.localPosition = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition;
			_backgroundImage.transform.localScale = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale;
			_backgroundImage.GetComponent<RectTransform>().sizeDelta = DollCreatorManager.Instance.CurrentDoll.CustomBackgroundSizeDelta;
			Debug.Log("New background local position: " + _backgroundImage.transform.localPosition);
			Debug.Log("New background local scale: " + _backgroundImage.transform.localScale);
			_overwriteCustom = true;
			_backgroundInput.AcceptInput = true;
			_rotateButton.SetActive(true);
			SaveCustomBackgroundValues();
			SetBackgroundButtonActive();
		}
	}

	public void ChangeCustomBackground(Sprite pBackgroundSprite)
	{
		_backgroundImage.sprite = pBackgroundSprite;
		_overwriteCustom = true;
		_backgroundInput.AcceptInput = true;
		_rotateButton.SetActive(true);
		// Only x and y are set to 1; the current local position is kept and saved as the starting
		// placement for the new photo.
		_backgroundImage.transform.localScale = new Vector3(1.0f, 1.0f);
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition = _backgroundImage.transform.localPosition;
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale = _backgroundImage.transform.localScale;
		RectTransform _instanceRect = _backgroundImage.GetComponent<RectTransform>();
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundSizeDelta = _instanceRect.sizeDelta;
		Debug.Log("Setting custom background");
		Debug.Log("Position: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition);
		Debug.Log("Scale: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale);
		SaveCustomBackgroundValues();

		// PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial opens on the first
		// custom upload and the key is then set to 1 so it stays hidden.
		if (PlayerPrefs.GetInt(CUSTOM_BACKGROUND_TUTORIAL_STRING) == 0)
		{
			_customBackgroundTutorialCanvas.SetActive(true);
			PlayerPrefs.SetInt(CUSTOM_BACKGROUND_TUTORIAL_STRING, 1);
		}
		// Cached so ReturnToCustomBackground can show this image again later.
		_currentCustomBackgroundSprite = pBackgroundSprite;
		SetBackgroundButtonActive();
	}

	/// <summary>
	/// Applies the blur level and moves the slider to match, so both show the same value.
	/// </summary>
	internal void SetBackgroundBlur(int pBackgroundBlur)
	{
		_backgroundBlur.ChangeBlurWait(pBackgroundBlur);
		_backgroundBlur.FixBlurSlider(pBackgroundBlur);
	}

	#region Button Control
	private void SetBackgroundButtonActive()
	{
		// The custom button exists only after AddButtons. Until then nothing changes; after it,
		// every preset button returns to its normal look so none appears selected.
		if (_customBackgroundButtonObject != null)
		{
			ResetAllButtons();
		}
	}

	private void SetBackgroundButtonInactive()
	{
	}

	public void ResetAllButtons()
	{
		Debug.Log("RESETTING ALL BUTTONS");
		// Entries without a DollButtonBox are logged and skipped.
		for (int i = 0; i < _panelButtonObjects.Count; i++)
		{
			Debug.Log("Trying button: " + i, _panelButtonObjects[i]);
			var _buttonBox = _panelButtonObjects[i].GetComponent<DollButtonBox>();
			if (_buttonBox != null)
			{
				Debug.Log("Found buttonbox on button " + i);
				_buttonBox.DoNormalSequence();
			}
		}
	}
	#endregion

	public void ResetRotation()
	{
		_backgroundImage.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		// A zero rotation is written to the doll too, so a later load does not bring back an old
		// angle.
		SaveBackgroundRotation();
	}

	public void CloseCustomBackgroundTutorial()
	{
		_customBackgroundTutorialCanvas.SetActive(false);
	}

	/// <summary>
	/// The path is kept both here and on the doll; then the current placement is stored with it.
	/// </summary>
	public void SaveCustomBackground(string pNewPath)
	{
		Debug.Log("SAVE CUSTOM BACKGROUND");
		_currentCustomBackgroundPath = pNewPath;
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPath = pNewPath;
		SaveCustomBackgroundValues();
	}

	public void SaveCustomBackgroundValues()
	{
		// Calling this always marks the doll as using a custom background, whatever sprite is
		// showing.
		DollCreatorManager.Instance.CurrentDoll.UsingCustomBackground = true;
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition = _backgroundImage.transform.localPosition;
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale = _backgroundImage.transform.localScale;
		RectTransform _instanceRect = _backgroundImage.GetComponent<RectTransform>();
		DollCreatorManager.Instance.CurrentDoll.CustomBackgroundSizeDelta = _instanceRect.sizeDelta;
		Debug.Log("Saving custom background");
		Debug.Log("Position: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPosition);
		Debug.Log("Scale: " + DollCreatorManager.Instance.CurrentDoll.CustomBackgroundScale);
	}
	
	public override void Exit()
	{
		_layoutOne.spacing = 55f;
		_layoutTwo.spacing = 55f;
		_content.spacing = 0f;

		_customBackgroundButtonScript = null;
		// Read before AcceptInput is forced off below, otherwise it would always record false.
		_inputBeforeExit = _backgroundInput.AcceptInput;
		_backgroundInput.AcceptInput = false;
		_rotateButton.SetActive(false);
		_blurButtonIcon.SetActive(false);
		// Cleared so a custom load after closing does not turn gestures back on.
		_initialized = false;

		_backgroundInput.EndGestures();
		base.Exit();
	}

	public void SetAcceptInput(bool pValue)
	{
		_backgroundInput.AcceptInput = pValue;
	}

	#region Modal
	public void OpenChoice()
	{
		Debug.Log("Open choice canvas!");
		_choiceModalPanel.SetActive(true);
		// Opening the choice modal also restores the cached custom image, if there is one, behind
		// it.
		ReturnToCustomBackground();
		Debug.Log("Finish open choice canvas!");
	}

	/// <summary>
	/// Waits for the end of the frame and then the next physics step before reloading the doll's
	/// saved custom file and hiding the loading overlay.
	/// </summary>
	private IEnumerator LoadOldBackground()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		Debug.Log("Now loading old custom background");
		LoadCustomBackground(DollCreatorManager.Instance.CurrentDoll.CustomBackgroundPath);
		LoadingController.Instance.Hide();
		yield return null;
	}

	public void CloseChoice()
	{
		_choiceModalPanel.SetActive(false);
	}

	public void OpenGallery()
	{
		Debug.Log("Open Gallery CLICK");
		// The script reference is set in AddButtons and cleared in Exit.
		_customBackgroundButtonScript.OpenGallery();
	}

	public void OpenCamera()
	{
		Debug.Log("Open Camera CLICK");
		_customBackgroundButtonScript.OpenCamera();
	}
	#endregion

	public void SetBackgroundRotation(float pBackgroundRotation)
	{
		// Sets an absolute angle, unlike RotateBackground, which adds to the current one.
		_backgroundImage.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, pBackgroundRotation));
		SaveBackgroundRotation();
	}

	public void RotateBackground()
	{
		// Each call turns a further 90 degrees clockwise. From 0 the stored value becomes 270,
		// because eulerAngles.z is reported in the range 0 to 360.
		_backgroundImage.gameObject.transform.rotation = Quaternion.Euler(_backgroundImage.gameObject.transform.rotation.eulerAngles + new Vector3(0.0f, 0.0f, -90.0f));
		SaveBackgroundRotation();
	}

	private void SaveBackgroundRotation()
	{
		// The doll keeps only the z angle, since the other axes stay at zero.
		DollCreatorManager.Instance.CurrentDoll.BackgroundRotation = _backgroundImage.gameObject.transform.rotation.eulerAngles.z;
	}

	/// <summary>
	/// Builds a copy turned 90 degrees clockwise, with width and height swapped. Source pixel (x,
	/// y) lands at (y, width-1-x), so on a 4x2 source the corner (3, 0) becomes (0, 0) of the 2x4
	/// result. GetPixel needs a readable source texture.
	/// </summary>
	private Texture2D RotatePicture(Texture2D pOriginal)
	{
		Texture2D dummyTex = new Texture2D(pOriginal.height, pOriginal.width, pOriginal.format, false);

		for (int i = 0; i < pOriginal.width; i++)
		{
			for (int j = 0; j < pOriginal.height; j++)
			{
				dummyTex.SetPixel(j, i, pOriginal.GetPixel(pOriginal.width - 1 - i, j));
			}
		}
		// Apply uploads the pixels set above; without it the result would still show its initial
		// contents when drawn.
		dummyTex.Apply();
		return dummyTex;
	}
}
