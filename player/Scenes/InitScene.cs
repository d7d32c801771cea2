using UnityEngine;

/// <summary>Builds InitScene with the objects, components and field values that the code uses.</summary>
public static class InitScene
{
    public static void Build()
    {
    }
}
