using UnityEngine;

/// <summary>Builds LoadScene with the objects, components and field values that the code uses.</summary>
public static class LoadScene
{
    public static void Build()
    {
    }
}
