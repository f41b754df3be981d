/*
 * Scene component holding GlassesTypeScriptableObject assets assigned in the Inspector, exposed as
 * one read-write array.
 */
using UnityEngine;

public class GlassesObjectsList : MonoBehaviour
{
    [SerializeField]
    private GlassesTypeScriptableObject[] _glassesTypeObject;

    #region GETTERS and SETTERS

    public GlassesTypeScriptableObject[] GlassesTypeObject
    {
        get { return _glassesTypeObject; }
        set { _glassesTypeObject = value; }
    }
    #endregion
}
