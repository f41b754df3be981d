/*
 * Scene component holding the Inspector-assigned FrecklesScriptableObject array; setting the
 * property swaps out the whole array.
 */
using UnityEngine;

public class FrecklesObjectsList : MonoBehaviour
{
    [SerializeField]
    private FrecklesScriptableObject[] _frecklesObject;

    #region GETTERS and SETTERS

    public FrecklesScriptableObject[] FrecklesObject
    {
        get { return _frecklesObject; }
        set { _frecklesObject = value; }
    }
    #endregion
}
