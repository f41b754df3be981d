using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on the background image: a one-finger drag moves it and a two-finger pinch scales it,
/// only between CreateGestures and EndGestures and while AcceptInput is on. The result is stored
/// on the doll through the background panel after each move or pinch.
/// </summary>
public class BackgroundInput : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private DollBackgroundPanel _backgroundPanel;

    private bool _acceptInput;
    private bool _gesturesCreated;

    #region GETTERS and SETTERS
    public bool AcceptInput { get => _acceptInput; set => _acceptInput = value; }
    #endregion

    private bool Active { get => _gesturesCreated && AcceptInput; }

    public void CreateGestures()
    {
        _gesturesCreated = true;
    }

    public void EndGestures()
    {
        _gesturesCreated = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    /// <summary>
    /// The drag is turned into world units through the camera, so the image follows the finger.
    /// A second finger turns the gesture into a pinch, which Update handles.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (Active && Input.touchCount < 2)
        {
            Vector3 previous = Camera.main.ScreenToWorldPoint(eventData.position - eventData.delta);
            transform.position += Camera.main.ScreenToWorldPoint(eventData.position) - previous;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Active)
        {
            _backgroundPanel.SaveCustomBackgroundValues();
        }
    }

    /// <summary>
    /// The pinch scales by the ratio of the fingers' distance now to their distance a frame ago,
    /// and is stored when a finger lifts.
    /// </summary>
    private void Update()
    {
        if (!Active || Input.touchCount != 2)
        {
            return;
        }

        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);
        float previousDistance = Vector2.Distance(touchZero.position - touchZero.deltaPosition, touchOne.position - touchOne.deltaPosition);
        transform.localScale *= Vector2.Distance(touchZero.position, touchOne.position) / previousDistance;

        if (touchZero.phase == TouchPhase.Ended || touchOne.phase == TouchPhase.Ended)
        {
            _backgroundPanel.SaveCustomBackgroundValues();
        }
    }
}
