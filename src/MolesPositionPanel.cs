/*
 * Position step of the mole editor. On Initialize it enables dragging and shows a circle on the
 * current mole. SetPosition moves the mole and the circle together, and Exit hides the circle and
 * blocks dragging. Saving is passed to the manager.
 */
using UnityEngine;

public class MolesPositionPanel : MolesPanel
{
    [SerializeField] private GameObject _draggingCircle;

    /// <summary>
    /// MoleDragger reads this flag; it is set true by Initialize and false by Exit.
    /// </summary>
    private bool _canDrag;
    public bool CanDrag { get => _canDrag; set => _canDrag = value; }

    void Start()
    {

    }

    void Update()
    {
        
    }

    private void SetCircleOnTop()
    {
        if (MolesManager.CurrentMoleObject != null)
        {
            _draggingCircle.transform.position = MolesManager.CurrentMoleObject.transform.position;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        _canDrag= true;

        SetCircleOnTop();
        _draggingCircle.SetActive(true);
    }

    public void SetPosition(Vector3 pPosition)
    {
        // The manager moves the mole first. The circle then follows and is clamped in local space
        // to the manager's frame bounds.
        MolesManager.SetPosition(pPosition);
        _draggingCircle.transform.position = pPosition;
        ClampCircle();
    }

    public void ClampCircle()
    {
        _draggingCircle.transform.localPosition = new Vector3(
            Mathf.Clamp(_draggingCircle.transform.localPosition.x, MolesManager.FrameLeft, MolesManager.FrameRight),
            Mathf.Clamp(_draggingCircle.transform.localPosition.y, MolesManager.FrameBottom, MolesManager.FrameTop),
            0);
    }

    public override void Exit()
    {
        _canDrag = false;
        _draggingCircle.SetActive(false);
        base.Exit();
        
    }

    public void SaveMolePosition()
    {
        MolesManager.SaveMolePosition();
    }
}
