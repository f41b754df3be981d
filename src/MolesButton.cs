/*
 * One button per mole in the quantity panel. It reports its mole index back when selected, and it
 * shows or clears a selected look through animator triggers and a check mark.
 */
using UnityEngine;

public class MolesButton : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _check;
    private int _moleIndex;
    private MolesQuantityPanel _molesPanel;

    /// <summary>
    /// Must be called before SelectMole, which uses both values.
    /// </summary>
    public void SetValues(int pMoleIndex, MolesQuantityPanel pMolesPanel)
    {
        _moleIndex = pMoleIndex;
        _molesPanel = pMolesPanel;
    }

    public void SelectMole()
    {
        _molesPanel.SelectMole(_moleIndex);
    }

    public void SetClicked()
    {
        Debug.Log("CLICKED STATE");
        if (_animator.GetCurrentAnimatorClipInfo(0).Length != 0) Debug.Log("old state: " + _animator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        // Both triggers are cleared first so that an unconsumed trigger cannot fire after the one
        // set next.
        _animator.ResetTrigger("ClickTrigger");
        _animator.ResetTrigger("DefaultTrigger");
        _animator.SetTrigger("ClickTrigger");
        _check.SetActive(true);
    }

    public void ReturnToNormal()
    {
        Debug.Log("RETURN TO NORMAL");
        if (_animator.GetCurrentAnimatorClipInfo(0).Length != 0) Debug.Log("old state: " + _animator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        _animator.ResetTrigger("ClickTrigger");
        _animator.ResetTrigger("DefaultTrigger");
        _animator.SetTrigger("DefaultTrigger");

        
        _check.SetActive(false);
    }
}
