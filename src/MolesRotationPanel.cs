/*
 * Forwards rotation angles from RotationDragger to the manager: live values while dragging, and a
 * save when the drag ends.
 */
using UnityEngine;

public class MolesRotationPanel : MolesPanel
{
    public void SetMoleRotation(float pAngle)
    {
        MolesManager.SetMoleRotation(pAngle);
    }

    public void SaveMoleRotation(float pAngle)
    {
        MolesManager.SaveMoleRotation(pAngle);
    }
}
