using UnityEngine;

/// <summary>Builds TitleScene with the objects, components and field values that the code uses.</summary>
public static class TitleScene
{
    public static void Build()
    {
    }
}
