using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds MapScene: MapManager; LevelsMap with its 100 stages (Stage1..Stage100, each a DemoButton with Star1..3 and
/// Clear) going up a winding path, and the marker; the camera with MapCamera and the Bounds around the stages; the
/// coin and life counters, the life timer, the buttons of MapManager and GUI_BtnController; Dialog_Manager. Adds the
/// player's `pinch` command.
/// </summary>
public static class MapScene
{
    /// <summary>World units from one stage to the next, upwards.</summary>
    public const float StageGap = 1.5f;

    /// <summary>The map's two-finger command: `pinch FROM TO`, two fingers about the screen's centre moving from FROM to TO pixels apart.</summary>
    public static void Register() => Program.Commands["pinch"] = a =>
    {
        float from = float.Parse(a[0], CultureInfo.InvariantCulture), to = float.Parse(a[1], CultureInfo.InvariantCulture);
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        for (int i = 0; i <= 4; i++)
        {
            var half = new Vector2((from + (to - from) * i / 4f) / 2f, 0);
            var phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Input.SetTouches(new Touch(0, phase, centre - half), new Touch(1, phase, centre + half));
            Program.Step();
        }
        Program.Step();
    };

    public static void Build()
    {
        var manager = Make.Go("MapManager").AddComponent<MapManager>();

        var cameraObject = Make.Go("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        var camera = cameraObject.AddComponent<Camera>();
        Make.Add<MapCamera>(cameraObject, c =>
        {
            c.Camera = camera;
            float top = (GlobalData.MAXStageLevel - 1) * StageGap;
            c.Bounds = new Bounds(new Vector3(0, top / 2, 0), new Vector3(8, top + 8, 0));
        });

        var map = Make.Go("LevelsMap").AddComponent<LevelsMap>();
        map.MapCamera = cameraObject.GetComponent<MapCamera>();
        for (int n = 1; n <= GlobalData.MAXStageLevel; n++)
        {
            var stage = Make.Go("Stage" + n, map.transform, typeof(SpriteRenderer), typeof(CircleCollider2D));
            stage.transform.position = new Vector3(2f * (float)System.Math.Sin(n * 0.7f), (n - 1) * StageGap, 0);
            foreach (var mark in new[] { "Star1", "Star2", "Star3", "Clear" }) Make.Go(mark, stage.transform, typeof(SpriteRenderer));
            map.MapLevels.Add(stage.AddComponent<DemoButton>());
        }
        map.Character = Make.Go("Marker", map.transform, typeof(SpriteRenderer)).transform;

        var canvas = Make.UI("Canvas", null).transform;
        var buttons = canvas.gameObject.AddComponent<GUI_BtnController>();
        foreach (var name in new[] { "GUI_Coin", "GUI_Life" })
        {
            var counter = Make.Text(canvas, name);
            Make.Set(counter.gameObject.AddComponent<GUI_Counter>(), "txt", counter);
        }
        var timer = Make.Text(canvas, "GUI_LifesTimer");
        Make.Add<GUI_LifesTimer>(timer.gameObject, t => { Make.Set(t, "txt", timer); Make.Set(t, "Full", Make.Text(timer.transform, "Full", "FULL").gameObject); });
        Make.Button(canvas, "Btn_PaidShop", manager, "Call_OpenPaidShop");
        Make.Button(canvas, "Btn_LifeShop", manager, "Call_OpenLifeShop");
        Make.Button(canvas, "Btn_Setting", buttons, "Call_GameSetting");
        Make.Button(canvas, "Btn_Help", buttons, "Call_GameHelp");
        Make.Button(canvas, "Btn_Story", buttons, "Call_Story");
        Make.Button(canvas, "Btn_Title", buttons, "Call_ReturnTitle");
        Make.Button(canvas, "Btn_SNS", buttons, "Call_SNS");
        Make.Button(canvas, "Btn_Review", buttons, "Call_Review");
        Make.Button(canvas, "Btn_Ranking", buttons, "Call_Ranking");

        var dialogs = Make.UI("Dialog_Manager", canvas);
        var background = Make.Image(dialogs.transform, "Background").gameObject;
        background.SetActive(false);
        Make.Add<Dialog_Manager>(dialogs, d => d.Background = background);
    }
}
