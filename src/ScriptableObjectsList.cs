/*
 * Empty base component; here only SkinObjectsList extends it, and the other lists extend
 * MonoBehaviour directly.
 */
using UnityEngine;

public class ScriptableObjectsList : MonoBehaviour
{
}
