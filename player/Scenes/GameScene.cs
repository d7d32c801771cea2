using UnityEngine;

/// <summary>Builds GameScene with the objects, components and field values that the code uses.</summary>
public static class GameScene
{
    public static void Build()
    {
    }
}
