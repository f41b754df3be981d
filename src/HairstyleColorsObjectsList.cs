/*
 * Scene component holding HairstyleColorScriptableObject assets assigned in the Inspector, exposed
 * as a single read-write array.
 */
using UnityEngine;

public class HairstyleColorsObjectsList : MonoBehaviour
{
    [SerializeField]
    private HairstyleColorScriptableObject[] _hairstyleColorObject;

    #region GETTERS and SETTERS

    public HairstyleColorScriptableObject[] HairstyleColorObject
    {
        get { return _hairstyleColorObject; }
        set { _hairstyleColorObject = value; }
    }
    #endregion
}
