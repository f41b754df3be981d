/*
 * Groups NecklaceScriptableObject variants under one type asset, the middle level between
 * NecklaceTypeObjectsList and the individual necklaces.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewNecklace", menuName = "Doll Feature/Necklace/Necklace Type")]
public class NecklaceTypeScriptableObject : DollFeatureScriptableObject
{
    [SerializeField]
    private NecklaceScriptableObject[] _necklaces;

    #region GETTERS and SETTERS

    public NecklaceScriptableObject[] Necklaces
    {
        get { return _necklaces; }
        set { _necklaces = value; }
    }
    #endregion
}
