using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds nothing to MolesPanel; the empty Unity callbacks hide nothing it defines.
/// </summary>
public class MolesDeletePanel : MolesPanel
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
