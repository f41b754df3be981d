/*
 * Scene component listing Inspector-assigned OutfitScriptableObject assets, each of which builds
 * its layer paths through SetObjectsStrings.
 */
using UnityEngine;

public class OutfitsObjectsList : MonoBehaviour
{
    [SerializeField]
    private OutfitScriptableObject[] _outfitObjects;

    #region GETTERS and SETTERS

    public OutfitScriptableObject[] OutfitObjects
    {
        get { return _outfitObjects; }
        set { _outfitObjects = value; }
    }
    #endregion
}
