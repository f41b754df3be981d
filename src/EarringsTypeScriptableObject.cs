/*
 * Groups earrings options under one feature entry as a plain array, with no ordering or membership
 * rule enforced.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewEarrings", menuName = "Doll Feature/Earrings/Earrings Type")]
public class EarringsTypeScriptableObject : DollFeatureScriptableObject
{
    [SerializeField] private EarringsScriptableObject[] _earrings;

    #region Getter and Setters 
    public EarringsScriptableObject[] Earrings { get => _earrings; set => _earrings = value; }

    #endregion
}
