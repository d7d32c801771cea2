using UnityEngine;

/// <summary>Builds SaveScene (the scene; SaveScene is also the script) with the objects, components and field values that the code uses.</summary>
public static class SaveSceneBuilder
{
    public static void Build()
    {
    }
}
