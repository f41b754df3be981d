/*
 * Scene component storing an Inspector-assigned EyebrowsColorScriptableObject array; the property
 * returns and replaces the array reference itself.
 */
using UnityEngine;

public class EyebrowsColorObjectList : MonoBehaviour
{
    [SerializeField]
    private EyebrowsColorScriptableObject[] _eyebrowsColorObject;

    #region GETTERS and SETTERS

    public EyebrowsColorScriptableObject[] EyebrowsColorObject
    {
        get { return _eyebrowsColorObject; }
        set { _eyebrowsColorObject = value; }
    }
    #endregion
}
