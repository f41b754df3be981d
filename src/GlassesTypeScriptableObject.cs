/*
 * Groups glasses options under one feature entry as a plain array; each member still builds its
 * own sprite names.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewGlassesType", menuName = "Doll Feature/Glasses/Glasses Type")]
public class GlassesTypeScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private GlassesScriptableObject[] _glasses;

    #region Getter and Setters 

    public GlassesScriptableObject[] Glasses { get => _glasses; set => _glasses = value; }

    #endregion
}
