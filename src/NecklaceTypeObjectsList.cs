/*
 * Scene component holding NecklaceTypeScriptableObject assets, and each of those types holds its
 * own NecklaceScriptableObject array.
 */
using UnityEngine;

public class NecklaceTypeObjectsList : MonoBehaviour
{
    [SerializeField]
    private NecklaceTypeScriptableObject[] _necklaceTypeObject;

    #region GETTERS and SETTERS

    public NecklaceTypeScriptableObject[] NecklaceTypeObject
    {
        get { return _necklaceTypeObject; }
        set { _necklaceTypeObject = value; }
    }
    #endregion
}
