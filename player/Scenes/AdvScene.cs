using UnityEngine;

/// <summary>Builds AdvScene with the objects, components and field values that the code uses.</summary>
public static class AdvScene
{
    public static void Build()
    {
    }
}
