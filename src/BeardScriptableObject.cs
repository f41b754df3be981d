/*
 * Builds the eight texture name strings of a beard style from the shared _name field and keeps
 * them in serialized fields, which the properties below read and write. Until SetObjectsStrings
 * runs, the properties return whatever was serialized in the asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBeardStyle", menuName = "Doll Feature/Beard/Beard Style")]
public class BeardScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private string _beardIcon;
    [SerializeField] private string _beardSkin;
    [SerializeField] private string _beardBlur;
    [SerializeField] private string _beardMain;
    [SerializeField] private string _beardShadows;
    [SerializeField] private string _beardDarker;
    [SerializeField] private string _beardHighlights;
    [SerializeField] private string _beardOutlines;

    #region Object Strings 

    /// <summary>
    /// Overrides the base no-op. Each string is _name plus a fixed suffix, so with _name "full"
    /// BeardIcon becomes "full_icon" and BeardOutlines becomes "full_outlines". No folder prefix is
    /// added, unlike the fun filter and glasses assets, and calling it again rewrites the same
    /// values.
    /// </summary>
    public override void SetObjectsStrings()
    {
        BeardIcon = _name + "_icon";
        BeardSkin = _name + "_skin";
        BeardBlur = _name + "_blur";
        BeardMain = _name + "_main";
        BeardShadows = _name + "_shadows";
        BeardDarker = _name + "_darker";
        BeardHighlights = _name + "_highlights";
        BeardOutlines = _name + "_outlines";
    }

    #endregion

    #region Getter and Setter 

    public string BeardIcon { get => _beardIcon; set => _beardIcon = value; }
    public string BeardSkin { get => _beardSkin; set => _beardSkin = value; }
    public string BeardBlur { get => _beardBlur; set => _beardBlur = value; }
    public string BeardMain { get => _beardMain; set => _beardMain = value; }
    public string BeardShadows { get => _beardShadows; set => _beardShadows = value; }
    public string BeardDarker { get => _beardDarker; set => _beardDarker = value; }
    public string BeardHighlights { get => _beardHighlights; set => _beardHighlights = value; }
    public string BeardOutlines { get => _beardOutlines; set => _beardOutlines = value; }

    #endregion


}
