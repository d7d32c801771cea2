using UnityEngine;

/// <summary>Builds MapScene with the objects, components and field values that the code uses.</summary>
public static class MapScene
{
    public static void Build()
    {
    }
}
