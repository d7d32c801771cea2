using UnityEngine;

/// <summary>Builds TitleScene: HomeManager, its start button, Dialog_Manager for the error dialog, the ads' web view.</summary>
public static class TitleScene
{
    public static void Build()
    {
        var home = Make.Go("HomeManager").AddComponent<HomeManager>();
        var canvas = Make.UI("Canvas", null).transform;
        Make.Text(canvas, "Title", "パズル");
        Make.Button(canvas, "Start", home, "call_NextSceneMap");
        var dialogs = Make.UI("Dialog_Manager", canvas);
        var background = Make.Image(dialogs.transform, "Background").gameObject;
        background.SetActive(false);
        Make.Add<Dialog_Manager>(dialogs, d => d.Background = background);
        AdsPrefabs.WebView();
    }
}
