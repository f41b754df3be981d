/*
 * Horizontal slider handle that sets the current mole's transparency. The left half of its
 * parent's width drives the mole's own transparency with the dark mask off. The right half turns
 * the mask on and drives the mask's transparency. Bounds are cached once in Start, and the value
 * is saved when a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TransparencyDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private MolesTransparencyPanel _transparencyPanel;

    private RectTransform _rect;
    private RectTransform _reference;

    private float _referenceXMin;
    private float _referenceXMax;
    private float _referenceYMin;
    private float _referenceYMax;

    void Start()
    {
        _rect = GetComponent<RectTransform>();
        _reference = (RectTransform)transform.parent;
        _referenceXMin = _reference.rect.xMin;
        _referenceXMax = _reference.rect.xMax;

        _referenceYMin = _reference.rect.yMin;
        _referenceYMax = _reference.rect.yMax;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 newPos = _rect.localPosition;
        float posX = _rect.position.x;
        float posY = _rect.position.y;

        // Only x follows the pointer, and y keeps the handle's current world value.
        posX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;

        newPos = new Vector3(posX, posY, newPos.z);
        _rect.position = newPos;

        // Clamping in local space after the world move keeps the handle inside the parent rect.
        _rect.localPosition = new Vector3(
            Mathf.Clamp(_rect.localPosition.x, _referenceXMin, _referenceXMax),
            Mathf.Clamp(_rect.localPosition.y, _referenceYMin, _referenceYMax),
            0);

        ChangeTransparency();
    }

    private void ChangeTransparency()
    {
        float totalSize = _referenceXMax - _referenceXMin;
        float pos = _rect.localPosition.x - _referenceXMin;
        float mult = 1 / totalSize;

        float result = pos * mult;

        Debug.Log("Current transparency: " + result);

        // Each half spans the full range 0 to 255. Result 0.4 gives 204 with the mask off, and 0.6
        // gives 51 with the mask on.
        if (result < 0.5f)
        {
            _transparencyPanel.ToggleMask(false);
            _transparencyPanel.SetTransparency(Mathf.RoundToInt((result * 2) * 255));
        } else
        {
            _transparencyPanel.ToggleMask(true);
            _transparencyPanel.SetMaskTransparency(Mathf.RoundToInt(((result - 0.5f) * 2) * 255));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _transparencyPanel.SaveMoleTransparency();
    }
}
