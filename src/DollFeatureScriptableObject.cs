/*
 * Base asset for every doll feature option, holding its id, gender flags, description, and
 * premium, colorable and hide flags. It also declares a virtual hook that subclasses override to
 * build their resource name strings from _name.
 */
using UnityEngine;

public class DollFeatureScriptableObject : ScriptableObject
{
    [SerializeField] private string _scriptableID;
    [SerializeField] private bool _maleObject;
    /// <summary>
    /// A new asset counts as female but not male until the inspector or a setter changes these
    /// flags.
    /// </summary>
    [SerializeField] private bool _femaleObject = true;
    [SerializeField] protected string _name;
    [SerializeField] private string _description;
    [SerializeField] private bool _isPremium;
    [SerializeField] private bool _coloreable;
    [SerializeField] private bool _dontShow;

    /// <summary>
    /// Does nothing here, so it can be called on any feature; only subclasses that override it fill
    /// in strings.
    /// </summary>
    public virtual void SetObjectsStrings()
    {

    }

    #region Getter and Setters

    /// <summary>
    /// Reads and writes the Unity object name, not the serialized _name field that subclasses use
    /// to build resource strings, so the two can differ.
    /// </summary>
    public string Name { get => name; set => name = value; }
    public string Description { get => _description; set => _description = value; }
    public bool IsPremium { get => _isPremium; set => _isPremium = value; }
    public bool Coloreable { get => _coloreable; set => _coloreable = value; }
    public string ScriptableID { get => _scriptableID; set => _scriptableID = value; }
    public bool DontShow { get => _dontShow; set => _dontShow = value; }
    public bool FemaleObject { get => _femaleObject; set => _femaleObject = value; }
    public bool MaleObject { get => _maleObject; set => _maleObject = value; }

    #endregion
}
