/*
 * Scene component holding the Inspector-assigned FunFilterScriptableObject array; setting the
 * property swaps out the whole array.
 */
using UnityEngine;

public class FunFilterObjectsList : MonoBehaviour
{
    [SerializeField]
    private FunFilterScriptableObject[] _funFilterObject;

    #region GETTERS and SETTERS

    public FunFilterScriptableObject[] FunFilterObject
    {
        get { return _funFilterObject; }
        set { _funFilterObject = value; }
    }
    #endregion
}
