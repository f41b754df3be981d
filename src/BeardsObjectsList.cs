/*
 * Scene component keeping the Inspector-assigned BeardScriptableObject assets in one array, which
 * can be read and replaced through its property.
 */
using UnityEngine;

public class BeardsObjectsList : MonoBehaviour
{
    [SerializeField]
    private BeardScriptableObject[] _beardObjects;

    #region GETTERS and SETTERS

    public BeardScriptableObject[] BeardObjects
    {
        get { return _beardObjects; }
        set { _beardObjects = value; }
    }
    #endregion
}
