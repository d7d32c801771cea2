using UnityEngine;

/// <summary>The scenes in build order, as the engine's build settings list them.</summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("_InitScene", InitScene.Build);
        Engine.AddScene("TitleScene", TitleScene.Build);
        Engine.AddScene("LoadScene", LoadScene.Build);
        Engine.AddScene("MapScene", MapScene.Build);
        Engine.AddScene("GameScene", GameScene.Build);
        Engine.AddScene("AdvScene", AdvScene.Build);
        Engine.AddScene("SaveScene", SaveSceneBuilder.Build);
    }
}
