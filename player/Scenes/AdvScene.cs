/*
 * Builds the story scene in two linked parts. One part is the uGUI objects under Canvas: the
 * background, CharaPanel, and the message window with its name box, message text and Skip. The
 * other is a separate MessageBox component object that is handed a reference to each of them.
 * TapButton and Skip call MessageBox's Event_Tap and Event_Skip, and AdventureData is given the
 * names of its CSV data.
 */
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
        Make.Add<AdventureData>(Make.Go("AdventureData"), d =>
        {
            d.C_CommonData.CsvPath = "CommonData";
            d.C_CharaData.CsvPath = "CharaData";
            d.C_Text.CsvPath = new[] { "TextData" };
        });

        var canvas = Make.UI("Canvas", null).transform;
        var background = Make.Image(canvas, "Background");
        background.enabled = false;
        // CharaPanel is handed to MessageBox twice, once as Tr_CharacterInstans and once as
        // Tf_CharaPanel.
        var charas = Make.UI("CharaPanel", canvas).transform;
        var window = Make.UI("MessageBox", canvas);
        var nameBox = Make.Image(window.transform, "NameBox").gameObject;
        var name = Make.Text(nameBox.transform, "Name");
        var message = Make.Text(window.transform, "Message");

        // The component sits on a root object that is also named MessageBox, so its path differs
        // from the window at Canvas/MessageBox.
        var box = Make.Go("MessageBox").AddComponent<MessageBox>();
        var tap = Make.Button(canvas, "TapButton", box, "Event_Tap");
        Make.Button(window.transform, "Skip", box, "Event_Skip");
        box.goMessageBoxParent = window;
        box.goBox_Name = nameBox;
        box.TextJp_Name = name;
        box.TextJp_Massage = message;
        box.Tr_CharacterInstans = charas;
        box.Tf_Background = background.transform;
        box.Tf_CharaPanel = charas;
        box.Tf_MessageBox = window.transform;
        Make.Set(box, "goTapButton", tap.gameObject);
        Make.Set(box, "MainCanvas", canvas);
        Make.Set(box, "Background_1", background);

        var effect = Make.Go("uGUI_EffectCanvas").AddComponent<uGUI_EffectCanvas>();
        var alpha = Make.Image(effect.transform, "Alpha0").gameObject;
        effect.Alpha = new[] { alpha.AddComponent<uGUI_EffectCanvas.AlphaMover>() };
    }
}
