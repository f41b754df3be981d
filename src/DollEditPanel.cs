/*
 * Base for one category panel of the doll editor, with subclasses supplying the buttons and
 * applying features. Awake finds the DollCreatorManager and both row layouts. Initialize exits the
 * manager's previous panel, marks this one current, rebuilds buttons through AddButtons, passes
 * row counts to the scrolling system, restores this panel's saved scroll position after a frame
 * and highlights the selected feature. Selection flows DoTask, then OnFeatureSelect for the
 * highlight and color button, then LoadFeature. Exit saves the scroll position and destroys the
 * buttons, which must happen before the next AddButtons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DollEditPanel : MonoBehaviour
{
	[SerializeField]
	protected Sprite _categoryUnselectedIcon = null;
	[SerializeField]
	protected Sprite _categorySelectedIcon = null;

	[SerializeField]
	protected Button _categoryButton = null;
	[SerializeField]
	protected Image _categoryImage = null;

	[SerializeField]
	protected int _buttonsOnTop = 0;
	[SerializeField]
	protected int _buttonsOnBot = 0;

	[SerializeField]
	protected Transform _viewportContentTransformOne = null;
	[SerializeField]
	protected Transform _viewportContentTransformTwo = null;
	[SerializeField]
	private ScrollRect _scrollView = null;

	[SerializeField]
	protected GameObject _buttonPrefab = null;
	[SerializeField]
	protected GameObject _colorButton = null;
	/// <summary>
	/// Columns per screen, and the block size subclasses fill before switching rows.
	/// </summary>
	[SerializeField]
	protected int _itemsPerScreen = 4;

	[SerializeField]
	protected ScriptableObjectsList _colorList = null;

	[SerializeField]
	protected ScrollingSystem _scrolling = null;

	[SerializeField]
	private Sprite _femaleSelectedSprite = null;
	[SerializeField]
	private Sprite _femaleUnSelectedSprite = null;
	[SerializeField]
	private Sprite _maleSelectedSprite = null;
	[SerializeField]
	private Sprite _maleUnSelectedSprite = null;

	protected bool _isActive = false;

	protected DollCreatorManager _manager;
	protected DollCreatorManager Manager
	{
		get { return _manager; }
		set { _manager = value; }
	}

	protected DollEditButton[] _optionButtons;
	/// <summary>
	/// Compared by reference with each button's feature to find the button to highlight.
	/// </summary>
	protected DollFeatureScriptableObject _currentSelectedDollFeature;
	protected GameObject _currentSelectedButton;

	/// <summary>
	/// One root object per button in creation order, shared with subclasses and cleared by
	/// RemoveButtons.
	/// </summary>
	protected List<GameObject> _panelButtonObjects = new List<GameObject>();
	protected List<DollEditButton> _panelButtons = new List<DollEditButton>();

	protected HorizontalLayoutGroup _layoutOne;
	protected HorizontalLayoutGroup _layoutTwo;

	private bool _notShowing = false;
	public bool NotShowing
	{
		get { return _notShowing; }
		set { _notShowing = value; }
	}
	/// <summary>
	/// Normalized horizontal position from 0 to 1, saved on Exit and restored on the next
	/// Initialize so the panel reopens where it was left.
	/// </summary>
	private float _currentScrollAmount = 0;
	public float CurrentScrollAmount
	{
		get { return _currentScrollAmount; }
		set { _currentScrollAmount = value; }
	}
	public ScrollRect ScrollView
	{
		get { return _scrollView; }
		set { _scrollView = value; }
	}

	public virtual void Awake()
	{
		Debug.Log("Start panel: " + this, this);
		// May be null if no manager is in the scene, so Initialize checks before using it.
		Manager = FindObjectOfType<DollCreatorManager>();

		if (Manager != null)
		{
			Debug.Log("Found manager: " + Manager + " on: " + this);
		}
		else
		{
			Debug.Log("Couldn't find manager");
		}

		// Both viewport transforms must be assigned or these lookups throw.
		_layoutOne = _viewportContentTransformOne.gameObject.GetComponent<HorizontalLayoutGroup>();
		_layoutTwo = _viewportContentTransformTwo.gameObject.GetComponent<HorizontalLayoutGroup>();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Initializes the panel with the necessary data.
	/// </summary>
	public virtual void Initialize()
	{
		if (Manager != null)
		{
			Debug.Log("Found manager on Initialize: " + Manager);
		}
		else
		{
			Debug.Log("Couldn't find manager on Initialize");
		}

		if (Manager != null)
		{
			Debug.Log("Initializing panel: " + this, this);
			// The previous panel is exited first so its scroll position is saved and its buttons
			// are removed; this assumes a current panel is already set.
			if (Manager.CurrentPanel != this)
			{
				Manager.CurrentPanel.Exit();
			}
			Manager.CurrentPanel = this;

			if (_categorySelectedIcon != null)
			{
				_categoryImage.sprite = _categorySelectedIcon;
			}

			_isActive = true;

			// Reset before AddButtons because subclasses count up from here.
			_buttonsOnTop = 0;
			AddButtons();

			// On devices with the tall screen ratio the rows get tighter spacing and padding.
			if (DollifyManager.Instance.DeviceHasIPhoneXRatio)
			{
				FixButtonsForSuperTall();
			}

			Debug.Log("Buttons on top: " + _buttonsOnTop);
			_scrolling.ButtonsOnTop = _buttonsOnTop;
			_scrolling.ButtonsOnBot = _buttonsOnBot;
			_scrolling.ColumnsPerScreen = _itemsPerScreen;

			// The category button stays disabled while this panel is open, and Exit enables it
			// again.
			_categoryButton.interactable = false;
			Debug.Log("Prepare scroll from: " + this);
			// Waiting until the end of the frame sets the saved scroll after the newly added
			// buttons have been laid out.
			StartCoroutine(WaitBeforeSettingScrollAmount());
		}

		Debug.Log("Current selected feature: " + _currentSelectedDollFeature);
		// Runs even without a manager and highlights the button for the current feature.
		SetCurrentSelectedDollFeature();
	}

	private IEnumerator WaitBeforeSettingScrollAmount()
	{
		yield return new WaitForEndOfFrame();

		Debug.Log("Current scroll amount: " + CurrentScrollAmount);
		ScrollView.horizontalNormalizedPosition = CurrentScrollAmount;
		Debug.Log("Scroll position: " + ScrollView.horizontalNormalizedPosition);
	}

	public virtual void FixButtonsForSuperTall()
	{
		Debug.Log("Fix buttons general");
		_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().spacing = 16;
		_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.left = -40;
		_viewportContentTransformOne.GetComponent<HorizontalLayoutGroup>().padding.right = -40;

		_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().spacing = 16;
		_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.left = -40;
		_viewportContentTransformTwo.GetComponent<HorizontalLayoutGroup>().padding.right = -40;
	}

	/// <summary>
	/// Sets the current selected feature and handles all features accordingly.
	/// </summary>
	public virtual void SetCurrentSelectedDollFeature()
	{
		Debug.Log("Entered method");
		// Sweater panels take their feature from the doll here, while other subclasses set it in
		// their own override.
		if (this is DollSweaterPanel)
		{
			_currentSelectedDollFeature = DollCreatorManager.Instance.CurrentDoll.Sweater;
		}

		Debug.Log("Current selected feature: " + _currentSelectedDollFeature);

		// Canvas layouts are updated before the scrolling system prepares, so it works with the
		// new buttons in place.
		Canvas.ForceUpdateCanvases();
		Debug.Log("Current selected feature: " + _currentSelectedDollFeature);

		_scrolling.PrepareScroll();
		Debug.Log("Current selected feature: " + _currentSelectedDollFeature);

		OnFeatureSelect();
	}

	/// <summary>
	/// Triggered when pressing the category button.
	/// </summary>
	/// <param name="pFeature"></param>
	public virtual void OnFeatureSelected(DollFeatureScriptableObject pFeature)
	{
		Debug.Log("Feature selected: " + pFeature);
		DoTask(pFeature);
	}

	public virtual void OpenPremiumScreen()
	{
		Manager.OpenPremiumScreen();
	}

	/// <summary>
	/// Finds the current subcategory in the panel, e.g. CapBlack.
	/// </summary>
	public virtual void SetCurrentSelectedButton()
	{
		Debug.Log("Setting current selected feature");
		
		Debug.Log("Buttons in panel: " + _panelButtonObjects.Count);
		Debug.Log("Current selected feature: " + _currentSelectedDollFeature);

		// Linear search: the first button whose feature matches is clicked, and later matches are
		// ignored.
		for (int i = 0; i < _panelButtonObjects.Count; i++)
		{
			GameObject buttonObject = _panelButtonObjects[i];

			if (buttonObject.GetComponent<DollButtonBox>().Button.GetComponent<DollEditButton>().DollEditFeature == _currentSelectedDollFeature)
			{
				_currentSelectedButton = buttonObject;
				_currentSelectedButton.GetComponent<DollButtonBox>().DoClickSequence();

				// Setting i past the end and breaking ends the loop after the first match; with no
				// match _currentSelectedButton keeps its old value.
				i = _panelButtonObjects.Count;
				break;
			}
		}
	}

	/// <summary>
	/// Adds multiple buttons to the panel. Remember to override this function when adding buttons.
	/// </summary>
	public virtual void AddButtons()
	{

	}

	/// <summary>
	/// Removes all buttons in the panel.
	/// </summary>
	public virtual void RemoveButtons()
	{
		// Counts are taken before the loop. Unity's Destroy only takes effect at the end of the
		// frame, so the children stay in place and GetChild(i) stays valid.
		int childCountOne = _viewportContentTransformOne.childCount;
		for (int i = 0; i < childCountOne; i++)
		{
			GameObject childObject = _viewportContentTransformOne.GetChild(i).gameObject;

			DollButtonBox buttonBox = childObject.GetComponent<DollButtonBox>();
			if (buttonBox != null)
			{
				// Listeners are removed so the click lambdas, which capture the panel, no longer
				// fire.
				buttonBox.Button.GetComponent<DollEditButton>().onClick.RemoveAllListeners();
			}

			Destroy(childObject);
		}

		int childCountTwo = _viewportContentTransformTwo.childCount;
		for (int i = 0; i < childCountTwo; i++)
		{
			GameObject childObject = _viewportContentTransformTwo.GetChild(i).gameObject;

			DollButtonBox buttonBox = childObject.GetComponent<DollButtonBox>();
			if (buttonBox != null)
			{
				buttonBox.Button.GetComponent<DollEditButton>().onClick.RemoveAllListeners();
			}


			Destroy(childObject);
		}

		// Clearing both lists lets the next AddButtons start indexing at 0.
		_panelButtons.Clear();
		_panelButtonObjects.Clear();
	}

	/// <summary>
	/// Exits the panel and does clean up.
	/// </summary>
	public virtual void Exit()
	{
		if (_categoryUnselectedIcon != null)
		{
			_categoryImage.sprite = _categoryUnselectedIcon;
		}

		_isActive = false;

		if (_categoryButton != null)
		{
			_categoryButton.interactable = true;
		}

		// Saved before RemoveButtons so the next Initialize can restore it.
		CurrentScrollAmount = ScrollView.horizontalNormalizedPosition;

		RemoveButtons();
	}

	public virtual void DoTask(DollFeatureScriptableObject pButtonObject)
	{
		// Resets the previous button's visual before another is highlighted.
		if (_currentSelectedButton != null)
		{
			_currentSelectedButton.GetComponent<DollButtonBox>().DoNormalSequence();
		}
		
		_currentSelectedDollFeature = pButtonObject;

		// Highlighting comes first, then LoadFeature, which subclasses override to apply the
		// feature to the doll.
		OnFeatureSelect();
		LoadFeature(pButtonObject);
	}

	public virtual void LoadFeature(DollFeatureScriptableObject pFeature)
	{
		_currentSelectedDollFeature = pFeature;

		Debug.Log("Loading feature: " + pFeature);
		Debug.Log("Is feature null? " + (pFeature == null));

		FixButtonsByGender();
	}

	private void FixButtonsByGender()
	{
		// Gender icons are swapped only when all four sprites are assigned; otherwise the
		// inspector icons stay.
		if (_maleSelectedSprite != null && _maleUnSelectedSprite != null && _femaleSelectedSprite != null && _femaleUnSelectedSprite != null)
		{
			// Skipped while the category image shows the selected icon; otherwise both icons take
			// the doll's gender and the unselected one is shown.
			if (_categoryImage.sprite != _categorySelectedIcon)
			{
				if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
				{
					_categoryUnselectedIcon = _femaleUnSelectedSprite;
					_categorySelectedIcon = _femaleSelectedSprite;

					_categoryImage.sprite = _categoryUnselectedIcon;
				}
				else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
				{
					_categoryUnselectedIcon = _maleUnSelectedSprite;
					_categorySelectedIcon = _maleSelectedSprite;

					_categoryImage.sprite = _maleUnSelectedSprite;
				}
			}
		}
	}

	/// <summary>
	/// Base panels hold no features, so this returns null; subclasses search their own assets.
	/// </summary>
	public virtual DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
	{
		return null;
	}

	/// <summary>
	/// Triggered when a feature is selected.
	/// </summary>
	public virtual void OnFeatureSelect()
	{
		SetCurrentSelectedButton();
		// With no selected feature the color button keeps its state.
		if (_currentSelectedDollFeature != null)
		{
			if (_currentSelectedDollFeature.Coloreable)
			{
				if (_colorButton != null)
				{
					// The color tutorial opens only when the button goes from hidden to shown and
					// the manager reports the tutorial not yet done.
					if (!_colorButton.activeInHierarchy)
					{
						_colorButton.SetActive(true);

						if (_currentSelectedDollFeature.Coloreable)
						{
							if (!Manager.DoneColorTutorial)
							{
								Manager.OpenColorTutorial();
							}
						}
					}
				}
			}
			else
			{
				if (_colorButton != null)
				{
					if (_colorButton.activeInHierarchy)
					{
						_colorButton.SetActive(false);
					}
				}
			}
		}
	}

	public virtual void SelectPanelButton()
	{

	}

}
