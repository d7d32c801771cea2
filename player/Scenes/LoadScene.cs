using UnityEngine;

/// <summary>Builds LoadScene: LoadSceneMain and its loading bar.</summary>
public static class LoadScene
{
    public static void Build()
    {
        var canvas = B.UI("Canvas", null).transform;
        B.Text(canvas, "Loading", "Now Loading...");
        var bar = B.Image(canvas, "LoadingBar");
        B.Set(B.Go("LoadSceneMain").AddComponent<LoadSceneMain>(), "LoadingBar", bar);
    }
}
