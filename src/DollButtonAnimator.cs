/*
 * Plays a button's click and default animations through Animator triggers and toggles its
 * DollEditButton's interactable flag, so the button ignores clicks until ReturnToNormal runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DollButtonAnimator : MonoBehaviour
{
    [SerializeField] private Animator _animator = null;
    [SerializeField] private GameObject _shadow = null;
    [SerializeField] private GameObject _check = null;


    public void DoEnableAnimation()
    {
        Debug.Log("Doing click trigger", this.gameObject);

        // Needs a DollEditButton on this same GameObject.
        this.gameObject.GetComponent<DollEditButton>().interactable = false;
        _animator.ResetTrigger("ClickTrigger");
        _animator.SetTrigger("ClickTrigger");
    }

    public void ReturnToNormal()
    {
        this.gameObject.GetComponent<DollEditButton>().interactable = true;
        _animator.SetTrigger("DefaultTrigger");
    }
}
