/*
 * Rotates the current mole with a handle that orbits a circle at a fixed radius. On each drag the
 * handle is placed in the pointer's direction from the circle's centre. The line and the mole take
 * the derived angle, and the text shows a reading measured clockwise from up. The last angle is
 * saved when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RotationDragger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private Transform _circle;
    [SerializeField] private RectTransform _line;
    [SerializeField] private Text _rotationText;
    [SerializeField] private MolesRotationPanel _rotationPanel;

    private RectTransform _rect;
    private float _startDistance;
    private float _finalAngle;

    void Start()
    {
        _rect = GetComponent<RectTransform>();
        // This start distance becomes the orbit radius for every later drag.
        _startDistance = Vector3.Distance(_circle.position, _rect.position);
        Debug.Log("Starting distance: " + _startDistance);
    }

    void Update()
    {
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {

        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Debug.Log("Mouse Position: " + mousePos);

        Vector2 dir = (mousePos - (Vector2)_circle.position).normalized;
        Debug.Log("Direction: " + dir);

        float dist = Mathf.Sqrt(dir.x * dir.x + dir.y * dir.y);
        Debug.Log("Distance: " + dist);

        

        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg * -1;
        angle = (angle > 0) ? angle : angle + 360;
        Debug.Log("Angle: " + angle);
        

        _rect.position = (Vector2)_circle.position + dir * _startDistance;

        // Example: a pointer directly right of centre gives dir (1,0), which wraps to angle 360,
        // so _finalAngle is 90. A pointer straight down gives 90 and then 360.
        _finalAngle = 360 - (angle - 90);

        _line.eulerAngles = new Vector3(0, 0, _finalAngle);
        _rotationPanel.SetMoleRotation(_finalAngle);


        // Swapping x and y measures clockwise from up, so a pointer to the right reads 90° and a
        // pointer straight down reads 180°.
        Vector2 dirFixed = new Vector2(dir.y, dir.x);
        Debug.Log("Fixed direction: " + dirFixed);

        float displayAngle = Mathf.Atan2(dirFixed.y, dirFixed.x) * Mathf.Rad2Deg;
        displayAngle = (displayAngle > 0) ? displayAngle : displayAngle + 360;
        
        _rotationText.text = (int)displayAngle + "°";
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _rotationPanel.SaveMoleRotation(_finalAngle);
    }
}
