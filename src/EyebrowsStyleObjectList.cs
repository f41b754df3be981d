/*
 * Scene component holding Inspector-assigned EyebrowsStyleScriptableObject assets, which are read
 * and replaced as a whole array through EyebrowsStyleObjects.
 */
using UnityEngine;

public class EyebrowsStyleObjectList : MonoBehaviour
{
    [SerializeField]
    private EyebrowsStyleScriptableObject[] _eyebrowsStyleObject;

    #region GETTERS and SETTERS

    public EyebrowsStyleScriptableObject[] EyebrowsStyleObjects
    {
        get { return _eyebrowsStyleObject; }
        set { _eyebrowsStyleObject = value; }
    }
    #endregion
}
