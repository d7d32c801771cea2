using UnityEngine;

/// <summary>
/// Builds AdvScene (the story): AdventureData with its CSV files, MessageBox and its window
/// (Canvas/MessageBox: NameBox/Name, Message, Skip), the background, the portraits' parent, the
/// full-screen tap button and uGUI_EffectCanvas.
/// </summary>
public static class AdvScene
{
    public static void Build()
    {
        B.Add<AdventureData>(B.Go("AdventureData"), d =>
        {
            d.C_CommonData.CsvPath = "CommonData";
            d.C_CharaData.CsvPath = "CharaData";
            d.C_Text.CsvPath = new[] { "TextData" };
        });

        var canvas = B.UI("Canvas", null).transform;
        var background = B.Image(canvas, "Background");
        background.enabled = false;
        var charas = B.UI("CharaPanel", canvas).transform;
        var window = B.UI("MessageBox", canvas);
        var nameBox = B.Image(window.transform, "NameBox").gameObject;
        var name = B.Text(nameBox.transform, "Name");
        var message = B.Text(window.transform, "Message");

        var box = B.Go("MessageBox").AddComponent<MessageBox>();
        var tap = B.Button(canvas, "TapButton", box, "Event_Tap");
        B.Button(window.transform, "Skip", box, "Event_Skip");
        box.goMessageBoxParent = window;
        box.goBox_Name = nameBox;
        box.TextJp_Name = name;
        box.TextJp_Massage = message;
        box.Tr_CharacterInstans = charas;
        box.Tf_Background = background.transform;
        box.Tf_CharaPanel = charas;
        box.Tf_MessageBox = window.transform;
        B.Set(box, "goTapButton", tap.gameObject);
        B.Set(box, "MainCanvas", canvas);
        B.Set(box, "Background_1", background);

        var effect = B.Go("uGUI_EffectCanvas").AddComponent<uGUI_EffectCanvas>();
        var alpha = B.Image(effect.transform, "Alpha0").gameObject;
        effect.Alpha = new[] { alpha.AddComponent<uGUI_EffectCanvas.AlphaMover>() };
    }
}
