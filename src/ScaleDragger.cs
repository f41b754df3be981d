/*
 * Slider handle inside its parent rect, used for one of two controls on the scale panel. The scale
 * type moves along x and maps the handle's fraction of the parent's width to a uniform mole scale.
 * The stretch type moves along y and maps the handle's fraction of the height to extra scale on
 * one axis, with the middle meaning none. SetComponents caches the parent bounds, and the Show
 * methods run these mappings in reverse to place the handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScaleDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private enum ScaleType
    {
        scale,
        stretch
    }

    [SerializeField] private MolesScalePanel _scalePanel;
    [SerializeField] private ScaleType _scaleType;

    private RectTransform _rect;
    /// <summary>
    /// The parent rect's local bounds are the range the handle moves within.
    /// </summary>
    private RectTransform _reference;


    private float _referenceXMin;
    private float _referenceXMax;
    private float _referenceYMin;
    private float _referenceYMax;

    void Start()
    {
        SetComponents();
    }

    public void SetComponents()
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

        if (_scaleType == ScaleType.scale)
        {
            posX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        } else if (_scaleType == ScaleType.stretch)
        {
            posY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
        }
        

        newPos = new Vector3(posX, posY, newPos.z);
        _rect.position = newPos;

        // The world position is set first and the local position clamped afterwards, which keeps
        // the handle within the parent rect.
        if (_scaleType == ScaleType.scale)
        {
            _rect.localPosition = new Vector3(
                Mathf.Clamp(_rect.localPosition.x, _referenceXMin, _referenceXMax),
                Mathf.Clamp(_rect.localPosition.y, _referenceYMin, _referenceYMax),
                0);

            ChangeScale();

        } else if (_scaleType == ScaleType.stretch)
        {
            _rect.localPosition = new Vector3(
            Mathf.Clamp(_rect.localPosition.x, _referenceXMin, _referenceXMax),
            Mathf.Clamp(_rect.localPosition.y, _referenceYMin, _referenceYMax),
            0);

            ChangeStretch();
        }
    }

    void ChangeScale()
    {
        float totalSize = _referenceXMax - _referenceXMin;
        float pos = _rect.localPosition.x - _referenceXMin;
        float mult = 1 / totalSize;

        float result = pos * mult;

        // Scale never drops below 0.06. Example: width 200 starting at -100, with the handle at
        // local x 0, gives 100/200 = 0.5.
        if (result < 0.06f)
        {
            result = 0.06f;
        }

        _scalePanel.SetScale(result);
    }

    public void ShowCurrentScale(float pCurrentMoleScale)
    {
        float totalSize = _referenceXMax - _referenceXMin;
        // This is the inverse of ChangeScale: scale 0.5 over width 200 starting at -100 puts the
        // handle at x 0.
        float newPos = (pCurrentMoleScale * totalSize) + _referenceXMin;
        _rect.localPosition = new Vector3(newPos, _rect.localPosition.y, 0);
    }

    void ChangeStretch()
    {
        float totalSize = _referenceYMax - _referenceYMin;
        float pos = _rect.localPosition.y - _referenceYMin;
        float mult = 1 / totalSize;

        float result = pos * mult;

        float currentSX = _scalePanel.GetCurrentMoleScale().x;
        float currentSY = _scalePanel.GetCurrentMoleScale().y;
        // The smaller axis is the base, so an axis that is already stretched does not become the
        // base on the next drag.
        float baseScale = Mathf.Min(currentSX, currentSY);

        // Above the middle, y stretches by result - 0.5, so result 0.8 with base 1 gives 1.3. At
        // or below the middle, x stretches by 0.5 - result, so 0.2 gives 1.3 and exactly 0.5
        // leaves x at base.
        if (result > 0.5f)
        {
            float finalScaleY = baseScale + (((result * 2) - 1) / 2);
            _scalePanel.SetStretchY(finalScaleY, baseScale);
        } else 
        {
            float invertedResult = ((1 - (result*2)) / 2);
            float finalScaleX = baseScale + invertedResult;
            _scalePanel.SetStretchX(finalScaleX, baseScale);
        }
    }

    public void ShowCurrentStretch()
    {
        // Get current mole scales
        Vector3 scale = _scalePanel.GetCurrentMoleScale();

        float max = Mathf.Max(scale.x, scale.y);
        float min = Mathf.Min(scale.x, scale.y);

        // The difference between the axes is the handle's offset from the middle, which inverts
        // ChangeStretch; equal axes place the handle at 0.5.
        float difference = max - min;

        float proportion = 0;

        // Places the handle from the difference of axes: y 1.3 and x 1 give 0.8, above the middle.
        if (scale.y > scale.x)
        {
            proportion = 0.5f + difference;
        } else
        {
            proportion = 0.5f - difference;
        }
        Debug.Log("Stretch proportion: " + proportion);


        // Move the handle

        float newY = (((_referenceYMax - _referenceYMin) * proportion) + _referenceYMin);
        Debug.Log("Previous Y position: " + _rect.localPosition.y, gameObject);
        _rect.localPosition = new Vector3(_rect.localPosition.x, newY, 0);
        Debug.Log("Current Y position: " + _rect.localPosition.y, gameObject);
        Debug.Log("Set new stretch position!");
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Both the scale and stretch handles save through the same call once per drag.
        _scalePanel.SaveMoleScale();
    }
}
