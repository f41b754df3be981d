/*
 * Scene component holding the Inspector-assigned EyesScriptableObject array behind a read-write
 * property.
 */
using UnityEngine;

public class EyesObjectsList : MonoBehaviour
{
    [SerializeField]
    private EyesScriptableObject[] _eyesObject;

    #region GETTERS and SETTERS

    public EyesScriptableObject[] EyesObject
    {
        get { return _eyesObject; }
        set { _eyesObject = value; }
    }
    #endregion
}
