/*
 * Creates beard color assets from the editor menu and adds nothing to the base feature.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBeardColor", menuName = "Doll Feature/Beard/Beard Color")]
public class BeardColorScriptableObject : DollFeatureScriptableObject
{
   
}
