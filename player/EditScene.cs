// The editor scene ("DollEdit").
using UnityEngine;

public static partial class Scenes
{
    static void BuildEdit()
    {
        Go("Main Camera").AddComponent<Camera>();
    }
}
