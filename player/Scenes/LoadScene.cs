/*
 * Builds a Canvas with a Now Loading text and a LoadingBar image, and hands that image to
 * LoadSceneMain as LoadingBar.
 */
using UnityEngine;

/// <summary>Builds LoadScene: LoadSceneMain and its loading bar.</summary>
public static class LoadScene
{
    public static void Build()
    {
        var canvas = Make.UI("Canvas", null).transform;
        Make.Text(canvas, "Loading", "Now Loading...");
        var bar = Make.Image(canvas, "LoadingBar");
        Make.Set(Make.Go("LoadSceneMain").AddComponent<LoadSceneMain>(), "LoadingBar", bar);
    }
}
