using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class in charge of catching events
/// </summary>
public class MolesPanel : MonoBehaviour
{
    //Atributtes
    [SerializeField]
    private MolesManager _molesManager;
    [SerializeField]
    private GameObject _panel;
    //Title bar
    [SerializeField]
    private GameObject _titleBar;
    //Text
    [SerializeField]
    private Text _titleText;
    /// <summary>
    /// Shown in the title bar when this panel is entered.
    /// </summary>
    [SerializeField]
    private string _titleString;
    //Button
    private Button _button;
    [SerializeField]
    private Image _buttonImage;
    [SerializeField]
    private Sprite _unselectedSprite;
    [SerializeField]
    private Sprite _selectedSprite;
    [SerializeField]
    private Sprite _disabledSprite;

    /// <summary>
    /// The panel GoToBackPanel moves to from this one; it must be assigned wherever the back action
    /// is reachable.
    /// </summary>
    [SerializeField]
    private MolesPanel _backPanel;

    //Properties
    public GameObject TitleBar
    {
        get
        {
            return _titleBar;
        }

        set
        {
            _titleBar = value;
        }
    }

    public MolesManager MolesManager
    {
        get
        {
            return _molesManager;
        }

        set
        {
            _molesManager = value;
        }
    }

    public Sprite UnselectedSprite
    {
        get
        {
            return _unselectedSprite;
        }

        set
        {
            _unselectedSprite = value;
        }
    }

    public Sprite SelectedSprite
    {
        get
        {
            return _selectedSprite;
        }

        set
        {
            _selectedSprite = value;
        }
    }

    public Sprite DisabledSprite
    {
        get
        {
            return _disabledSprite;
        }

        set
        {
            _disabledSprite = value;
        }
    }

    public MolesPanel BackPanel
    {
        get
        {
            return _backPanel;
        }

        set
        {
            _backPanel = value;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        //Find button if wasn't set
        FindButton();
    }

    /// <summary>
    /// Selects the panel
    /// </summary>
    public void SelectPanelClicked()
    {
        //Select this panel
        MolesManager.OnSelectPanel(this);
    }
    /// <summary>
    /// Initializes the panel
    /// </summary>
    public virtual void Initialize()
    {
        //Log
        Debug.Log("Entering panel: " + this);
        //Set text in title bar
        _titleText.text = _titleString;

        // The tab shows as selected while the panel is open; Exit reverts it.
        _buttonImage.sprite = SelectedSprite;

        _panel.SetActive(true);
    }
    /// <summary>
    /// Exits the panel
    /// </summary>
    public virtual void Exit()
    {
        Debug.Log("Exiting panel: " + this);

        _panel.SetActive(false);

        _buttonImage.sprite = UnselectedSprite;
    }
    /// <summary>
    /// Attempts to set the X in the current mole position
    /// </summary>
    /// <param name="pX">The position X to set</param>
    public void SetPositionX(float pX)
    {
        _molesManager.SetX(pX);
    }
    /// <summary>
    /// Attempts to set the Y in the current mole position
    /// </summary>
    /// <param name="pY">The position Y to set</param>
    public void SetPositionY(float pY)
    {
        _molesManager.SetY(pY);
    }
    /// <summary>
    /// Finds the button of the current gameobject
    /// </summary>
    public void FindButton()
    {
        //Get the button of the current gameobject
        _button = GetComponent<Button>();
    }
    /// <summary>
    /// Disables the button
    /// </summary>
    public void DisableButton()
    {
        // The button is looked up again here because the manager may call this before this panel's
        // Start has run.
        FindButton();
        //Change the sprite
        _buttonImage.sprite = DisabledSprite;

        //Disable the button
        _button.interactable = false;
    }
    /// <summary>
    /// Enables the button
    /// </summary>
    public void EnableButton()
    {
        //Find the button
        FindButton();

        //Change the sprite
        _buttonImage.sprite = UnselectedSprite;

        //Enable the button
        _button.interactable = true;
    }
    /// <summary>
    /// Forwards to the manager, which then calls the quantity panel.
    /// </summary>
    private void ActivateButton()
    {
        _molesManager.ActivateButton();
    }
}
