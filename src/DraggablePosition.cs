/*
 * Drives one axis of the position control for the current mole: a handle follows the pointer along
 * one axis, and a line moves with it. SetComponents caches the frame's bounds and the line's fixed
 * coordinate. OnDrag moves and clamps both objects and sends the pointer coordinate to the
 * position panel, and OnEndDrag asks the panel to save. SetToMolePosition works the other way and
 * places the handle and line at a given mole position. Both it and OnDrag read the cached fields,
 * so SetComponents must run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggablePosition : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// A vertical handle moves along y with the line's x held fixed, and a horizontal handle moves
    /// along x with the line's y held fixed.
    /// </summary>
    private enum DraggableType
    {
        vertical,
        horizontal
    }

    [SerializeField] private DraggableType _type;
    [SerializeField] private MolesPositionPanel _positionPanel;

    private RectTransform _rect;

    [SerializeField] private Transform _frameTransform;
    /// <summary>
    /// SetComponents fills these from the frame rect. FrameTop and FrameBottom hold its x extent
    /// and FrameLeft and FrameRight hold its y extent, and the clamps in OnDrag pair them in that
    /// way.
    /// </summary>
    private float  _frameTop;
    private float _frameBottom;
    private float _frameLeft;
    private float _frameRight;

    public float FrameTop { get => _frameTop; set => _frameTop = value; }
    public float FrameBottom { get => _frameBottom; set => _frameBottom = value; }
    public float FrameLeft { get => _frameLeft; set => _frameLeft = value; }
    public float FrameRight { get => _frameRight; set => _frameRight = value; }

    [SerializeField] private Transform _lineTransform;
    /// <summary>
    /// The line's world coordinate on the axis it does not move along, captured once in
    /// SetComponents.
    /// </summary>
    private float _lineConst;



    private void Start()
    {
        SetComponents();
    }


    public void SetComponents()
    {
        _rect = GetComponent<RectTransform>();
        RectTransform frameRect = _frameTransform.GetComponent<RectTransform>();
        FrameTop = frameRect.rect.xMax;
        FrameBottom = frameRect.rect.xMin;

        FrameLeft = frameRect.rect.yMin;
        FrameRight = frameRect.rect.yMax;



        if (_type == DraggableType.vertical)
        {
            _lineConst = _lineTransform.position.x;
        }
        else if (_type == DraggableType.horizontal)
        {
            _lineConst = _lineTransform.position.y;
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }


    public void OnDrag(PointerEventData eventData)
    {
        Vector3 newPos = _rect.localPosition;
        float posX = _rect.position.x;
        float posY = _rect.position.y;


        if (_type == DraggableType.vertical)
        {
            // Only this type's axis follows the pointer, and the other axis keeps the handle's
            // current world value.
            posY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
        }
        else if (_type ==  DraggableType.horizontal)
        {
             posX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        }


        newPos = new Vector3(posX, posY, newPos.z);
        _rect.position = newPos;


        if (_type == DraggableType.vertical)
        {
            _lineTransform.position = new Vector3(_lineConst, posY, _lineTransform.position.z);
            // After the world move, the line's local position is clamped so its drag-axis
            // coordinate stays inside the frame. The coordinate across the drag axis may go 30
            // units past the frame.
            _lineTransform.localPosition = new Vector3(
                Mathf.Clamp(_lineTransform.localPosition.x, FrameBottom-30, FrameTop+30),
                Mathf.Clamp(_lineTransform.localPosition.y, FrameLeft, FrameRight),
                0);

            // The handle gets a wider 90-unit margin across the drag axis, so it can sit beside
            // the frame while its drag-axis coordinate stays within it.
            _rect.localPosition = new Vector3(
                Mathf.Clamp(_rect.localPosition.x, FrameBottom - 90,FrameTop + 90), 
                Mathf.Clamp(_rect.localPosition.y, FrameLeft, FrameRight), 
                0);

            // The panel receives the world y taken from the pointer before any clamping, not the
            // clamped local position.
            _positionPanel.SetPositionY(posY);
        }

        else if (_type == DraggableType.horizontal)
        {
            _lineTransform.position = new Vector3(posX, _lineConst, _lineTransform.position.z);
            _lineTransform.localPosition = new Vector3(
                Mathf.Clamp(_lineTransform.localPosition.x, FrameBottom, FrameTop),
                Mathf.Clamp(_lineTransform.localPosition.y, FrameLeft-30, FrameRight+30),
                0);

            _rect.localPosition = new Vector3(
                Mathf.Clamp(_rect.localPosition.x, FrameBottom, FrameTop), 
                Mathf.Clamp(_rect.localPosition.y, FrameLeft - 90, FrameRight + 90), 
                0);

            _positionPanel.SetPositionX(posX);
        }
    }

    /// <summary>
    /// Sets only this type's axis in local space from pMolePosition and leaves the other axis
    /// unchanged.
    /// </summary>
    public void SetToMolePosition(Vector3 pMolePosition)
    {
        if (_type == DraggableType.vertical)
        {
            _lineTransform.localPosition = new Vector3(_lineTransform.localPosition.x, pMolePosition.y, _lineTransform.position.z);
            _rect.localPosition = new Vector3(_rect.localPosition.x, pMolePosition.y, 0);
        }

        else if (_type == DraggableType.horizontal)
        {
            _lineTransform.localPosition = new Vector3(pMolePosition.x, _lineTransform.localPosition.y, _lineTransform.position.z);
            _rect.localPosition = new Vector3(pMolePosition.x, _rect.localPosition.y, 0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Saving happens once per drag, when it ends, rather than on every move.
        _positionPanel.SaveMolePosition();
    }
}
