using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal slider handle that sets freckle visibility from its x position within its parent's
/// rect.
/// </summary>
public class FrecklesTransparencyDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private DollFrecklesPanel _frecklesPanel;

    private RectTransform _rect;
    private RectTransform _reference;

    private float _referenceXMin;
    private float _referenceXMax;
    private float _referenceYMin;
    private float _referenceYMax;

    private void Start()
    {
        _rect = GetComponent<RectTransform>();

        // The parent must be a RectTransform. Its bounds are cached once here, so resizing it
        // later does not move the limits.
        _reference = (RectTransform)transform.parent;

        _referenceXMin = _reference.rect.xMin;
        _referenceXMax = _reference.rect.xMax;

        _referenceYMin = _reference.rect.yMin;
        _referenceYMax = _reference.rect.yMax;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Dragging");
    }

    //Moves the button. Only accepts it if the position is within the bounds of the parent.
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 p = _rect.localPosition;
        float valueX = _rect.localPosition.x;
        float valueY = _rect.localPosition.y;

        // Only x follows the pointer, turned into world space by the main camera. y stays where it
        // was.
        valueX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        p = new Vector3(valueX, valueY, p.z);

        // Position is set in world space and then clamped in local space against the parent's
        // cached rect.
        _rect.position = p;

        _rect.localPosition = new Vector3(Mathf.Clamp(_rect.localPosition.x, _referenceXMin, _referenceXMax), valueY, 0);
        
        ChangeTransparency();
    }

    private void ChangeTransparency()
    {
        //Change transparency depending on how far away the bar is
        float distanceAllowed = _referenceXMax - _referenceXMin;
        float currentDistance = _rect.localPosition.x - _referenceXMin;
        //(currentDistance / distanceAllowed) gives us the 0-1 value
        float percentageDenominator = 1 / distanceAllowed;
        float percentage = currentDistance * percentageDenominator;
        Debug.Log("Current transparency: " + percentage);
        //If the value is less than 0.5 make the mask colored, if it's bigger, make the real one colored and mask -> transparent
        if (percentage < 0.5f)
        {
            //Set transparency to 0
            _frecklesPanel.ToggleMask(false);
            _frecklesPanel.SetMaskTransparency(0);
            _frecklesPanel.SetTransparency(Mathf.RoundToInt(percentage*2 * 255));
        }
        else
        {
            // Right half: freckles are fully opaque while the mask fades in. At 0.75 the mask gets
            // round(0.5*255) = 128.
            _frecklesPanel.ToggleMask(true);
            _frecklesPanel.SetTransparency(255);
            _frecklesPanel.SetMaskTransparency(Mathf.RoundToInt((percentage - 0.5f) * 2 * 255));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Recomputed before saving, so the saved value matches the handle's final clamped
        // position.
        ChangeTransparency();
        _frecklesPanel.SaveFrecklesTransparency();
    }

}
