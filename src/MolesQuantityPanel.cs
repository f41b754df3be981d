/*
 * Mole-count step of the editor. It asks the manager to create moles and keeps one MolesButton per
 * mole, in the same order as the manager's lists, so each button's place in _moleButtons equals
 * its mole index. Selecting through a button deselects the previous one, selects the mole in the
 * manager and marks the new button. Initialize and Exit toggle the title bar and the selected
 * look.
 */
using System.Collections.Generic;
using UnityEngine;

public class MolesQuantityPanel : MolesPanel
{
    [SerializeField] private GameObject _moleButtonPrefab;
    [SerializeField] private Transform _moleButtonsContainer;
    /// <summary>
    /// SelectMole indexes this list by mole index, so it must stay in step with the manager's mole
    /// lists.
    /// </summary>
    private List<GameObject> _moleButtons = new List<GameObject>();

    private MolesButton _currentButton;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void CreateMole()
    {
        // The returned index is the new mole's position in the manager's lists.
        var moleIndex = this.MolesManager.CreateMole();
            CreateMoleButton(moleIndex);
    }

    public void CreateMoleButton(int pMoleIndex)
    {
        var newMoleButton = Instantiate(_moleButtonPrefab, _moleButtonsContainer);
        newMoleButton.GetComponent<MolesButton>().SetValues(pMoleIndex, this);
        // Only the selected mole's button becomes current, and so the one shown clicked.
        if (MolesManager.MoleObjectsList[pMoleIndex] == MolesManager.CurrentMoleObject)
            _currentButton = newMoleButton.GetComponent<MolesButton>();
        _moleButtons.Add(newMoleButton); ;
    }

    public void ResetButtons()
    {
        Debug.Log("Deleting all buttons");
        // Destroy all buttons
        for (int i = 0; i < _moleButtons.Count; i++)
        {
            // Destroy removes the objects later in the frame, but the list is cleared immediately
            // so that rebuilding starts from index 0.
            Destroy(_moleButtons[i]);
        }

        _moleButtons.Clear();

        Debug.Log("Re-creating all buttons");
        Debug.Log("Moles in manager: " + MolesManager.MolesList.Count);

        // recreate the buttons
        for (int i = 0; i < MolesManager.MolesList.Count; i++)
        {
            CreateMoleButton(i);
        }
    }

    public void SelectMole(int pMoleIndex)
    {
        if (_currentButton != null)
        {
            Debug.Log("Deselecting: " + pMoleIndex);
            _currentButton.ReturnToNormal();
        }
        MolesManager.SelectMole(pMoleIndex);
        // Set Active look
        _currentButton = _moleButtons[pMoleIndex].GetComponent<MolesButton>();
        Debug.Log("Selecting: " + pMoleIndex);
        _currentButton.SetClicked();
    }

    public override void Initialize()
    {
       base.Initialize();
        TitleBar.SetActive(false);
        ActivateButton();
    }

    /// <summary>
    /// Re-applies the selected look each time the panel object is enabled.
    /// </summary>
    public void OnEnable()
    {
        ActivateButton();
    }

    public void ActivateButton()
    {
        if(_currentButton != null)
        {
            _currentButton.SetClicked();
        }
    }

    public override void Exit()
    {
        TitleBar.SetActive(true);
        // deselect current mole
        if (_currentButton != null)
        {
            _currentButton.ReturnToNormal();
        }
        base.Exit();

    }

}
