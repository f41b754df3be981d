/*
 * Scene component holding an Inspector-assigned array of BackgroundScriptableObject assets,
 * exposed unchanged through a read-write property.
 */
using UnityEngine;

public class BackgroundObjectsList : MonoBehaviour
{
    [SerializeField]
    private BackgroundScriptableObject[] _backgroundObject;

    #region GETTERS and SETTERS

    public BackgroundScriptableObject[] BackgroundObject
    {
        get { return _backgroundObject; }
        set { _backgroundObject = value; }
    }
    #endregion
}
