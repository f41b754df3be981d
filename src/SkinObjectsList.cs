/*
 * Skin list component, the one list here built on ScriptableObjectsList, holding
 * Inspector-assigned SkinScriptableObject assets.
 */
using UnityEngine;

public class SkinObjectsList : ScriptableObjectsList
{
    [SerializeField]
    private SkinScriptableObject[] _skinObjects;

    #region GETTERS and SETTERS

    public SkinScriptableObject[] SkinObjects
    {
        get { return _skinObjects; }
        set { _skinObjects = value; }
    }
    #endregion
}
