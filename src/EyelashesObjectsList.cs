/*
 * Scene component whose only state is an Inspector-assigned EyelashesScriptableObject array,
 * exposed through a read-write property.
 */
using UnityEngine;

public class EyelashesObjectsList : MonoBehaviour
{
    [SerializeField]
    private EyelashesScriptableObject[] _eyelashesObject;

    #region GETTERS and SETTERS

    public EyelashesScriptableObject[] EyelashesObject
    {
        get { return _eyelashesObject; }
        set { _eyelashesObject = value; }
    }
    #endregion
}
