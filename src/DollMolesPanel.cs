/*
 * Runs the moles tab of the doll editor. Initialize hides the navigation arrows, the normal panel
 * and the color button, shows the moles panel and starts MolesManager. Exit disables the active
 * mole and reverses those view changes. LoadMoles sets the mole mask for the doll's gender and
 * passes the saved moles to the manager. The feature-button hooks from DollEditPanel add nothing
 * here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class DollMolesPanel : DollEditPanel
{
    [SerializeField]
    private GameObject _normalPanel;
    [SerializeField]
    private GameObject _molesPanel;
    [SerializeField]
    private MolesManager _molesManager;
    [SerializeField]
    private GameObject _arrowLeft;
    [SerializeField]
    private GameObject _arrowRight;

    [SerializeField]
    private Sprite _moleLight;
    [SerializeField]
    private Sprite _moleMedium;
    [SerializeField]
    private Sprite _moleDark;

    [SerializeField]
    private Image _moleMask;
    [SerializeField]
    private Sprite _moleMaskMale;
    [SerializeField]
    private Sprite _moleMaskFemale;


    /// <summary>
    /// MoleLight, MoleMedium and MoleDark expose the three mole sprites assigned in the inspector.
    /// </summary>
    public Sprite MoleLight
    {
        get
        {
            return _moleLight;
        }
        set
        {
            _moleLight = value;
        }
    }

    public Sprite MoleMedium
    {
        get
        {
            return _moleMedium;
        }
        set
        {
            _moleMedium = value;
        }
    }

    public Sprite MoleDark
    {
        get
        {
            return _moleDark;
        }
        set
        {
            _moleDark = value;
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Initialize()
    {
        // The arrows go off and the panels swap before MolesManager.Initialize and the base
        // initialization run.
        DisableArrows();

        _normalPanel.SetActive(false);
        _molesPanel.SetActive(true);

        _colorButton.SetActive(false);

        _molesManager.Initialize();

        base.Initialize();
    }

    public override void SetCurrentSelectedDollFeature()
    {
        base.SetCurrentSelectedDollFeature();
    }

    public override void AddButtons()
    {


        base.AddButtons();
    }

    public override void DoTask(DollFeatureScriptableObject pFeature)
    {


        base.DoTask(pFeature);
    }

    public override DollFeatureScriptableObject GetFeatureFromID(string pScriptableID)
    {


        // This panel looks up no feature by ID, so every call returns null.
        return null;
    }

    public override void LoadFeature(DollFeatureScriptableObject pFeature)
    {

    }

    public void LoadMoles(Mole[] pMolesArray)
    {
        Debug.Log("Loading moles...");

        // Check gender to change mole mask

        if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Female)
        {
            // Only the Female and Male values change the mask. Any other gender keeps the previous
            // mask sprite.
            _moleMask.sprite = _moleMaskFemale;
        }
        else if (DollCreatorManager.Instance.CurrentDoll.DollGender == Doll.Gender.Male)
        {
            _moleMask.sprite = _moleMaskMale;
        }

        // The gender mask is set before the manager loads the moles.
        _molesManager.LoadMoles(pMolesArray);

    }

    private void ChangeFreckles(Sprite pFrecklesSprite)
    {

    }

    public void FixMolesColor()
    {
        _molesManager.FixMolesColor();
    }

    public override void Exit()
    {
        EnableArrows();

        // The active mole is disabled before the normal panel returns and the base Exit runs.
        _molesManager.DisableMole();

        _normalPanel.SetActive(true);
        _molesPanel.SetActive(false);

        base.Exit();
    }

    private void DisableArrows()
    {
        _arrowLeft.SetActive(false);
        _arrowRight.SetActive(false);
    }

    private void EnableArrows()
    {
        _arrowLeft.SetActive(true);
        _arrowRight.SetActive(true);
    }
}
