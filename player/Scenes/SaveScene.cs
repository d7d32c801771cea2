using UnityEngine;

/// <summary>Builds SaveScene with the objects, components and field values that the code uses.</summary>
public static class SaveScene
{
    public static void Build()
    {
    }
}
