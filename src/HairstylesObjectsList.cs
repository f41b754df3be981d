/*
 * Scene component listing the Inspector-assigned HairstyleScriptableObject assets; each entry
 * builds its own paths through SetObjectsStrings.
 */
using UnityEngine;

public class HairstylesObjectsList : MonoBehaviour
{
    [SerializeField]
    private HairstyleScriptableObject[] _hairstyleObjects;

    #region GETTERS and SETTERS

    public HairstyleScriptableObject[] HairstyleObjects
    {
        get { return _hairstyleObjects; }
        set { _hairstyleObjects = value; }
    }
    #endregion
}
