/*
 * Sits on a mole object and turns a pointer click on it into a selection of its index in the
 * manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MolesController : MonoBehaviour, IPointerClickHandler
{
    private int _index;
    private MolesManager _manager;

    /// <summary>
    /// Both values must be assigned before a click arrives, since SelectMole uses them.
    /// </summary>
    public int Index { get => _index; set => _index = value; }
    public MolesManager Manager { get => _manager; set => _manager = value; }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("Click");
        SelectMole();
    }

    public void SelectMole()
    {
        Debug.Log("Tapped mole");
        Manager.SelectMole(Index);
    }
}
