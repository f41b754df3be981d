/*
 * Forwards values from TransparencyDragger to the manager. While dragging it passes the mole's
 * transparency, the dark mask's transparency and the mask's on state, and it passes a save when
 * the drag ends.
 */
using UnityEngine;

public class MolesTransparencyPanel : MolesPanel
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Receives integers from 0 to 255 computed by TransparencyDragger.
    /// </summary>
    public void SetTransparency(int pTransparency)
    {
        Debug.Log("Setting transparency: " + pTransparency);
        MolesManager.SetTransparency(pTransparency);  
    }

    public void SetMaskTransparency(int pTransparency)
    { 
        Debug.Log("Setting mask transparency: " + pTransparency);
        MolesManager.SetMaskTransparency(pTransparency);
    }

    public void ToggleMask(bool pState)
    {
        MolesManager.ToggleMoleDarkMask(pState);
    }

    public void SaveMoleTransparency()
    {
        MolesManager.SaveMoleTransparency();
    }

    public override void Exit()
    {
        base.Exit();
    }
}
