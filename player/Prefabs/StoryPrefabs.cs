using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The story's prefabs: the portraits AdventureChara/&lt;prefab name&gt;, the illustrations
/// AdventureEvent/illust_01…04 and illust_End, and the story list Dialog_Story. Adds the command
/// `portraits` (each shown portrait: sprite key, position, flip, brightness, sorting value).
/// </summary>
public static class StoryPrefabs
{
    /// <summary>The Name_Parameter values of the character sheet.</summary>
    public static readonly string[] Charas = { "Chara_Milk", "Chara_Chocolat", "Chara_King" };

    public static void Register()
    {
        foreach (var name in Charas) Make.Prefab("AdventureChara/" + name, () => Chara(name));
        foreach (var name in new[] { "illust_01", "illust_02", "illust_03", "illust_04", "illust_End" })
            Make.Prefab("AdventureEvent/" + name, () =>
            {
                var g = Make.UI(name, null);
                Make.Image(g.transform, "Illust");
                Make.Animation(g, false,
                    Make.Clip("AdvEv_StartEf", 1f, (1f, "AnimationEnd")),
                    Make.Clip("AdvEv_EndEf", 1f, (1f, "AnimationEnd")));
                g.AddComponent<AdvAnimation>();
                return g;
            });
        Make.Prefab("Dialog/Dialog_Story", StoryDialog);
        Program.Commands["portraits"] = a =>
        {
            foreach (var p in Engine.AllObjects().Where(g => g && g.activeInHierarchy).Select(g => g.GetComponent<tk2dSprite_Manager>()).Where(p => p != null))
            {
                var r = p.GetComponent<SpriteRenderer>();
                var t = p.transform;
                Console.WriteLine($"portrait {Program.PathOf(t)}: sprite {r.sprite?.name} at {t.localPosition.x},{t.localPosition.y} flip {t.localScale.x} brightness {Math.Round(r.color.r * 255)} order {r.sortingOrder}");
            }
        };
    }

    /// <summary>A portrait: one blank sprite for each key face (0-4) + stand type (0-1) + "0".</summary>
    static GameObject Chara(string name)
    {
        var g = Make.Go(name, null, typeof(SpriteRenderer));
        Make.Add<tk2dSprite_Manager>(g, m => m.Sprites = (from f in "01234" from s in "01" select Make.Sprite(f + "" + s + "0")).ToArray());
        return g;
    }

    /// <summary>Story list: Image/Story1…6 (seen, replays the story) and Image/Lock1…6 (not seen yet), Image/Close.</summary>
    static GameObject StoryDialog()
    {
        var d = Make.Dialog<Dialog_Story>("Dialog_Story");
        var image = Make.Image(d.transform, "Image").transform;
        Make.Text(image, "Title", "ストーリー");
        d.OpenStoryButton = new Transform[7];
        d.CloseStoryButton = new Transform[7];
        for (int i = 1; i <= 6; i++)
        {
            d.OpenStoryButton[i] = Make.Button(image, "Story" + i, d, "Call_StoryPlay", "st" + i + "_Start").transform;
            Make.Text(d.OpenStoryButton[i], "Text", "ストーリー" + i);
            d.CloseStoryButton[i] = Make.Image(image, "Lock" + i).transform;
        }
        Make.Button(image, "Close", d, "Call_DialogCloas");
        return d.gameObject;
    }
}
