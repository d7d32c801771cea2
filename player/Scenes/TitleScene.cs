using UnityEngine;

/// <summary>Builds TitleScene: HomeManager, its start button, Dialog_Manager for the error dialog, the ads' web view.</summary>
public static class TitleScene
{
    public static void Build()
    {
        var home = B.Go("HomeManager").AddComponent<HomeManager>();
        var canvas = B.UI("Canvas", null).transform;
        B.Text(canvas, "Title", "パズル");
        B.Button(canvas, "Start", home, "call_NextSceneMap");
        var dialogs = B.UI("Dialog_Manager", canvas);
        var background = B.Image(dialogs.transform, "Background").gameObject;
        background.SetActive(false);
        B.Add<Dialog_Manager>(dialogs, d => d.Background = background);
        AdsPrefabs.WebView();
    }
}
