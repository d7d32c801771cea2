using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds SaveScene (the scene; SaveScene is also the script): the script with its Animator, whose clip shows the
/// button at its end, and the button that goes on (GoToNextScene).
/// </summary>
public static class SaveSceneBuilder
{
    public static void Build()
    {
        var canvas = Make.UI("Canvas", null);
        Make.Text(canvas.transform, "Text", "セーブしました");
        var button = Make.Button(canvas.transform, "Button").gameObject;
        button.SetActive(false);
        var clip = Make.Clip("Save", 2f);
        clip.SetCurve("Button", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1.9f, 0), new Keyframe(2f, 1)));
        var animator = Make.Add<Animator>(canvas, a => a.clip = clip);
        var save = canvas.AddComponent<SaveScene>();
        button.GetComponent<Button>().onClick.AddPersistentListener(save, "GoToNextScene");
        Make.Set(save, "Amr", animator);
        Make.Set(save, "Button", button);
    }
}
