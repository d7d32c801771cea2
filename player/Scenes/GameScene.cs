/*
 * Registers the prefabs that game code loads by path, and builds the play scene's objects before
 * handing them to LevelManager. Build creates the camera and sound, the field, and the Canvas
 * parts (counters, progress bar with star marks, goal panel, text effects, PrePlay,
 * Dialog_Manager), keeping local references to them. The LevelManager setup callback runs last and
 * assigns those references, plus templates made by Item, Block and the inline factories.
 * TextEffect and PrePlay tie clip events to AnimationManager callbacks, so their timing comes from
 * the clips' event times.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds GameScene: the camera (SetupGameCamera) with SoundBase; LevelManager with every field it reads (GameField with
/// its Animation, the square, item and block prefabs, the pools, PrePlay, the text effects, stars, goal objects, the
/// score popup, the line); TipsManager; the Canvas with Limit, the progress bar, PreCompleteBanner, the pause button
/// and Dialog_Manager. Also the prefabs code loads by path here (the explosion, the in-game goal icon).
/// </summary>
public static class GameScene
{
    public static void Register()
    {
        // The explosion is a sprite object with an Animator; no clip is given to it here.
        Make.Prefab("Prefabs/Effects/ItemExpl", () => Make.Go("ItemExpl", null, typeof(SpriteRenderer), typeof(Animator)));
        Make.Prefab("Prefabs/TargetIngr_Game", () =>
        {
            // The in-game goal icon is 80 by 80 and carries a TargetGUI whose text is its
            // CountIngr child, counted by Counter_.
            var g = Make.UI("TargetIngr_Game", null, typeof(Image));
            ((RectTransform)g.transform).sizeDelta = new Vector2(80, 80);
            var t = g.AddComponent<TargetGUI>();
            t.text = Make.Text(g.transform, "CountIngr").gameObject;
            t.text.AddComponent<Counter_>();
            return g;
        });
        // The boosters' effects: a sprite and BoostAnimation, which acts when it has shown.
        foreach (var path in new[] { "BoostEf/bomb", "BoostEf/shovel", "BoostEf/energy", "BoostEf/shuffle", "Effects/colorful_mix" })
            Make.Prefab("Prefabs/" + path, () => Make.Go(path.Split('/')[1], null, typeof(SpriteRenderer), typeof(BoostAnimation)));
    }

    public static void Build()
    {
        // The camera sits 10 units back on z, so objects at z 0 lie in front of it.
        var cameraObject = Make.Go("Main Camera", null, typeof(Camera), typeof(SetupGameCamera));
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        // Blank clips of no length: a one-shot leaves the AudioSource without a clip, which `show` cannot name.
        Make.Add<SoundBase>(Make.Go("SoundBase", cameraObject.transform), s =>
        {
            // Every public AudioClip field gets a zero-length clip named after the field. Array
            // fields fail the AudioClip type test, so SE_Move and SE_Destroy are filled next, as
            // SE_Move1 to SE_Move6 and SE_Destroy1 to SE_Destroy3.
            foreach (var f in typeof(SoundBase).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(s, new AudioClip(f.Name, 0));
            s.SE_Move = Enumerable.Range(1, 6).Select(i => new AudioClip("SE_Move" + i, 0)).ToArray();
            s.SE_Destroy = Enumerable.Range(1, 3).Select(i => new AudioClip("SE_Destroy" + i, 0)).ToArray();
        });

        var field = Make.Go("GameField", null, typeof(HighlightManager));
        Make.Animation(field, false);
        Make.Go("TipsManager", null, typeof(TipsManager));

        var canvas = Make.UI("Canvas", null).transform;
        // The canvas's GUI_BtnController is the target of the Pause button's Call_GamePause.
        var buttons = canvas.gameObject.AddComponent<GUI_BtnController>();
        Make.Text(canvas, "Limit").gameObject.AddComponent<Counter_>();
        Make.Text(canvas, "Score").gameObject.AddComponent<Counter_>();
        Make.Button(canvas, "Pause", buttons, "Call_GamePause");
        var bar = Make.Image(canvas, "ProgressBar").gameObject.AddComponent<ProgressBarScript>();
        bar.bar = Make.Image(bar.transform, "Fill");
        // Each of Mark1 to Mark3 under the bar gets a Star child, and those three stars become
        // LevelManager's star1Anim to star3Anim below.
        var stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            bar.stars[i] = (RectTransform)Make.Image(bar.transform, "Mark" + (i + 1)).transform;
            stars[i] = Make.Image(bar.stars[i], "Star").gameObject;
        }
        var target = Make.UI("Target", canvas).transform;
        Make.Text(target, "TargetDescription").gameObject.AddComponent<GUI_TextSetting>();
        // The counters are named as GameControl names them (Counter_ shows by name).
        GameObject Goal(string name, string count)
        {
            var g = Make.Image(target, name).gameObject;
            var t = g.AddComponent<TargetGUI>();
            t.text = Make.Text(g.transform, count).gameObject;
            t.text.AddComponent<Counter_>();
            return g;
        }
        var banner = Make.Text(canvas, "PreCompleteBanner", "ステージクリア！").gameObject;
        banner.SetActive(false);
        // Each entry is split at ':' into object name and shown text; for example, the first gives
        // an object named gratzWord1. The array keeps this order for LevelManager.TextEffects.
        var effects = new[] { "gratzWord1:グッド！", "gratzWord2:グレート！", "gratzWord3:ファンタスティック！", "NoMoreMatches:つなげるピースがありません", "refresh:シャッフル！" }
            .Select(e => TextEffect(canvas, e.Split(':')[0], e.Split(':')[1])).ToArray();
        var scores = Make.UI("Scores", canvas).transform;
        var prePlay = PrePlay(canvas);

        var dialogs = Make.UI("Dialog_Manager", canvas);
        var background = Make.Image(dialogs.transform, "Background").gameObject;
        // While DialogView is set, Program's tap and show treat buttons outside this
        // Dialog_Manager as covered by it.
        background.SetActive(false);
        Make.Add<Dialog_Manager>(dialogs, d => d.Background = background);

        // LevelManager is created last, so every object and local variable it is given already
        // exists.
        Make.Add<LevelManager>(Make.Go("LevelManager"), lm =>
        {
            Make.Set(lm, "tfFlower", Make.Go("Flowers").transform);
            Make.Set(lm, "tfitemExpl", Make.Go("ItemExpls").transform);
            Make.Set(lm, "tfCanvasScore", scores);
            Make.Set(lm, "GameField", field.transform);
            Make.Set(lm, "Inst_PrePlay", prePlay);
            // Make.Asset turns each factory into a template object. The square's collider radius
            // is set on that template, matching Item's 0.75.
            lm.itemPrefab = Make.Asset(Item);
            lm.squarePrefab = Make.Asset(() => Make.Go("Square", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Square)));
            lm.squarePrefab.GetComponent<CircleCollider2D>().radius = 0.75f;
            // Each block template is a Square with a SpriteRenderer whose sprite is named after
            // the block; for example, Block("WireBlock") shows the sprite WireBlock.
            GameObject Block(string name) => Make.Asset(() => Make.Add<SpriteRenderer>(Make.Go(name, null, typeof(Square)), r => r.sprite = Make.Sprite(name)).gameObject);
            lm.blockPrefab = Block("Block");
            lm.wireBlockPrefab = Block("WireBlock");
            lm.solidBlockPrefab = Block("SolidBlock");
            lm.undesroyableBlockPrefab = Block("UndestroyableBlock");
            lm.thrivingBlockPrefab = Block("ThrivingBlock");
            lm.doubleBlock = Make.Sprite("doubleBlock");
            lm.doubleSolidBlock = Make.Sprite("doubleSolidBlock");
            lm.flower = Make.Asset(() => Make.Go("Flower", null, typeof(SpriteRenderer), typeof(Flower)));
            lm.stripesEffect = Make.Asset(() => Make.Go("StripesEffect", null, typeof(SpriteRenderer)));
            lm.popupScore = Make.Asset(() =>
            {
                var g = Make.UI("PopupScore", null);
                Make.Text(g.transform, "Text").gameObject.AddComponent<Outline>();
                return g;
            });
            lm.showPopupScores = true;
            // Six score colours, all white with black outlines.
            lm.scoresColors = Enumerable.Range(0, 6).Select(i => Color.white).ToArray();
            lm.scoresColorsOutline = Enumerable.Range(0, 6).Select(i => new Color(0, 0, 0)).ToArray();
            lm.line = Make.Go("Line", null, typeof(Line)).GetComponent<Line>();
            lm.TextEffects = effects;
            var boosts = Make.UI("Boosts", canvas).transform;
            // Four boost buttons are built under Boosts by MapDialogs.Boost, in the order Bomb,
            // Shovel, Energy, Shuffle.
            lm.InGameBoosts = new[] { GameItemType.Bomb, GameItemType.Shovel, GameItemType.Energy, GameItemType.Shuffle }.Select(type => MapDialogs.Boost(boosts, type)).ToArray();
            lm.star1Anim = stars[0];
            lm.star2Anim = stars[1];
            lm.star3Anim = stars[2];
            // The ingredient goal is an empty UI parent. The block, cage and bomb goals use Goal,
            // and the score goal gets its own counter below without a TargetGUI.
            lm.ingrObject = Make.UI("TargetIngr", target);
            lm.blocksObject = Goal("TargetBlocks", "TargetBlocksCount");
            lm.cageTargetObject = Goal("TargetCages", "TargetCagessCount");
            lm.bombTargetObject = Goal("TargetBombs", "TargetBombssCount");
            lm.scoreTargetObject = Make.Image(target, "TargetScore").gameObject;
            Make.Text(lm.scoreTargetObject.transform, "TargetScoreCount").gameObject.AddComponent<Counter_>();
        });
    }

    /// <summary>A piece: tag and layer Item, a circle collider, a blank sprite a colour.</summary>
    static GameObject Item()
    {
        var g = Make.Go("Item", null, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D));
        g.tag = "Item";
        g.layer = LayerMask.NameToLayer("Item");
        g.GetComponent<CircleCollider2D>().radius = 0.75f;
        Make.Go("Ingredient", g.transform, typeof(SpriteRenderer));
        Make.Add<Item>(g, i =>
        {
            // The six sprites item1 to item6 hold the piece's possible looks.
            i.Sprite_items = Enumerable.Range(1, 6).Select(n => Make.Sprite("item" + n)).ToArray();
            i.sprRenderer = g.GetComponent<SpriteRenderer>();
            i.anim = g.GetComponent<Animator>();
        });
        return g;
    }

    /// <summary>A text that shows once: its clip's end calls AnimationManager.OnFinished, which hides it by its name.</summary>
    static GameObject TextEffect(Transform canvas, string name, string text)
    {
        var g = Make.Text(canvas, name, text).gameObject;
        // The single Show clip lasts 1.5 s and fires OnFinished at its end; the object starts
        // inactive.
        Make.Animation(g, true, Make.Clip("Show", 1.5f, (1.5f, "OnFinished")));
        g.AddComponent<AnimationManager>();
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The goal banner: StartTarget shows the goal and then starts ReadyGo, whose end calls AnimationManager.OnFinished on
    /// the object named PrePlay (play begins).
    /// </summary>
    static PrePlay PrePlay(Transform canvas)
    {
        var g = Make.UI("PrePlay", canvas);
        // StartTarget runs 2 s and calls Animation_ReadyGo at its end. ReadyGo then plays the
        // ready sound at 0.1 s, the go sound at 0.8 s and OnFinished at 1.5 s, so play begins 3.5
        // s after the banner opens.
        var anim = Make.Animation(g, false, Make.Clip("StartTarget", 2f, (2f, "Animation_ReadyGo")),
            Make.Clip("ReadyGo", 1.5f, (0.1f, "PLaySound_Ready"), (0.8f, "PLaySound_go"), (1.5f, "OnFinished")));
        g.AddComponent<AnimationManager>();
        var p = g.AddComponent<PrePlay>();
        Make.Set(p, "PrePlayAnimation", anim);
        Make.Set(p, "Descriptiontext", Make.Text(g.transform, "Description"));
        // Each icon object's name is also the PrePlay field it fills; for example, the image
        // ScoreObj is assigned to ScoreObj.
        foreach (var icon in new[] { "ScoreObj", "BomObj", "CollectObj", "ItemsObj", "BlocksObj", "CagesObj" })
            Make.Set(p, icon, Make.Image(g.transform, icon).gameObject);
        return p;
    }
}
