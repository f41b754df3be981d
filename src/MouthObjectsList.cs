/*
 * Scene component holding the Inspector-assigned MouthScriptableObject array behind a read-write
 * property.
 */
using UnityEngine;

public class MouthObjectsList : MonoBehaviour
{
    [SerializeField]
    private MouthScriptableObject[] _mouthObjects;

    #region GETTERS and SETTERS

    public MouthScriptableObject[] MouthObjects
    {
        get { return _mouthObjects; }
        set { _mouthObjects = value; }
    }
    #endregion
}
