/*
 * Scene component that stores the Inspector-assigned EarringsTypeScriptableObject array and
 * returns that same array reference through its property.
 */
using UnityEngine;

public class EarringsTypeObjectsList : MonoBehaviour
{
    [SerializeField]
    private EarringsTypeScriptableObject[] _earringsTypeObject;

    #region GETTERS and SETTERS

    public EarringsTypeScriptableObject[] EarringsTypeObject
    {
        get { return _earringsTypeObject; }
        set { _earringsTypeObject = value; }
    }
    #endregion
}
