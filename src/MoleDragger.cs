/*
 * Lets the user drag the current mole directly. It moves the mole through the position panel while
 * the panel allows dragging, and saves when the drag ends. An offset taken at drag start keeps the
 * grab point fixed relative to the mole.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoleDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private MolesPositionPanel _positionPanel;
    private Vector3 _offset;

    public MolesPositionPanel PositionPanel { get => _positionPanel; set => _positionPanel = value; }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Begin moles dragging");
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 molePos = _positionPanel.MolesManager.CurrentMoleObject.transform.position;
        // Without this offset, the mole's position would jump onto the pointer on the first move.
        _offset = molePos - mousePos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("Moles drag");
        if (_positionPanel.CanDrag)
        {
            Debug.Log("Can drag. dragging");
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if( _positionPanel != null)
            {
                _positionPanel.SetPosition(mousePos + _offset);
            }
            else
            {
                Debug.Log("Couldn't find position panel");
            }
        }
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("Moles end drag");
        _positionPanel.SaveMolePosition();
    }
}
