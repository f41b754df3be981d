/*
 * Base for color assets that carry a settable array of compatible skin assets, stored here without
 * any check.
 */
using UnityEngine;

public class ColorScriptableObject : DollFeatureScriptableObject
{
    [SerializeField]
    protected SkinScriptableObject[] _compatibleSkins;

    public SkinScriptableObject[] CompatibleSkins { get => _compatibleSkins; set => _compatibleSkins = value; }
}
