/*
 * Scene component holding Inspector-assigned OutfitColorScriptableObject assets, each of which
 * carries five Color32 layer colors.
 */
using UnityEngine;

public class OutfitColorsObjectsList : MonoBehaviour
{
    [SerializeField]
    private OutfitColorScriptableObject[] _outfitColorsList;

    #region GETTERS and SETTERS

    public OutfitColorScriptableObject[] OutfitColorsObject
    {
        get { return _outfitColorsList; }
        set { _outfitColorsList = value; }
    }
    #endregion
}
