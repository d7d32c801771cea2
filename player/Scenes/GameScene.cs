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
        B.Prefab("Prefabs/Effects/ItemExpl", () => B.Go("ItemExpl", null, typeof(SpriteRenderer), typeof(Animator)));
        B.Prefab("Prefabs/TargetIngr_Game", () =>
        {
            var g = B.UI("TargetIngr_Game", null, typeof(Image));
            ((RectTransform)g.transform).sizeDelta = new Vector2(80, 80);
            var t = g.AddComponent<TargetGUI>();
            t.text = B.Text(g.transform, "CountIngr").gameObject;
            t.text.AddComponent<Counter_>();
            return g;
        });
        // The boosters' effects: a sprite and BoostAnimation, which acts when it has shown.
        foreach (var path in new[] { "BoostEf/bomb", "BoostEf/shovel", "BoostEf/energy", "BoostEf/shuffle", "Effects/colorful_mix" })
            B.Prefab("Prefabs/" + path, () => B.Go(path.Split('/')[1], null, typeof(SpriteRenderer), typeof(BoostAnimation)));
    }

    public static void Build()
    {
        var cameraObject = B.Go("Main Camera", null, typeof(Camera), typeof(SetupGameCamera));
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        // Blank clips of no length: a one-shot leaves the AudioSource without a clip, which `show` cannot name.
        B.Add<SoundBase>(B.Go("SoundBase", cameraObject.transform), s =>
        {
            foreach (var f in typeof(SoundBase).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(s, new AudioClip(f.Name, 0));
            s.SE_Move = Enumerable.Range(1, 6).Select(i => new AudioClip("SE_Move" + i, 0)).ToArray();
            s.SE_Destroy = Enumerable.Range(1, 3).Select(i => new AudioClip("SE_Destroy" + i, 0)).ToArray();
        });

        var field = B.Go("GameField", null, typeof(HighlightManager));
        B.Animation(field, false);
        B.Go("TipsManager", null, typeof(TipsManager));

        var canvas = B.UI("Canvas", null).transform;
        var buttons = canvas.gameObject.AddComponent<GUI_BtnController>();
        B.Text(canvas, "Limit").gameObject.AddComponent<Counter_>();
        B.Text(canvas, "Score").gameObject.AddComponent<Counter_>();
        B.Button(canvas, "Pause", buttons, "Call_GamePause");
        var bar = B.Image(canvas, "ProgressBar").gameObject.AddComponent<ProgressBarScript>();
        bar.bar = B.Image(bar.transform, "Fill");
        var stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            bar.stars[i] = (RectTransform)B.Image(bar.transform, "Mark" + (i + 1)).transform;
            stars[i] = B.Image(bar.stars[i], "Star").gameObject;
        }
        var target = B.UI("Target", canvas).transform;
        B.Text(target, "TargetDescription").gameObject.AddComponent<GUI_TextSetting>();
        // The counters are named as GameControl names them (Counter_ shows by name).
        GameObject Goal(string name, string count)
        {
            var g = B.Image(target, name).gameObject;
            var t = g.AddComponent<TargetGUI>();
            t.text = B.Text(g.transform, count).gameObject;
            t.text.AddComponent<Counter_>();
            return g;
        }
        var banner = B.Text(canvas, "PreCompleteBanner", "ステージクリア！").gameObject;
        banner.SetActive(false);
        var effects = new[] { "gratzWord1:グッド！", "gratzWord2:グレート！", "gratzWord3:ファンタスティック！", "NoMoreMatches:つなげるピースがありません", "refresh:シャッフル！" }
            .Select(e => TextEffect(canvas, e.Split(':')[0], e.Split(':')[1])).ToArray();
        var scores = B.UI("Scores", canvas).transform;
        var prePlay = PrePlay(canvas);

        var dialogs = B.UI("Dialog_Manager", canvas);
        var background = B.Image(dialogs.transform, "Background").gameObject;
        background.SetActive(false);
        B.Add<Dialog_Manager>(dialogs, d => d.Background = background);

        B.Add<LevelManager>(B.Go("LevelManager"), lm =>
        {
            B.Set(lm, "tfFlower", B.Go("Flowers").transform);
            B.Set(lm, "tfitemExpl", B.Go("ItemExpls").transform);
            B.Set(lm, "tfCanvasScore", scores);
            B.Set(lm, "GameField", field.transform);
            B.Set(lm, "Inst_PrePlay", prePlay);
            lm.itemPrefab = B.Asset(Item);
            lm.squarePrefab = B.Asset(() => B.Go("Square", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Square)));
            lm.squarePrefab.GetComponent<CircleCollider2D>().radius = 0.75f;
            GameObject Block(string name) => B.Asset(() => B.Add<SpriteRenderer>(B.Go(name, null, typeof(Square)), r => r.sprite = B.Sprite(name)).gameObject);
            lm.blockPrefab = Block("Block");
            lm.wireBlockPrefab = Block("WireBlock");
            lm.solidBlockPrefab = Block("SolidBlock");
            lm.undesroyableBlockPrefab = Block("UndestroyableBlock");
            lm.thrivingBlockPrefab = Block("ThrivingBlock");
            lm.doubleBlock = B.Sprite("doubleBlock");
            lm.doubleSolidBlock = B.Sprite("doubleSolidBlock");
            lm.flower = B.Asset(() => B.Go("Flower", null, typeof(SpriteRenderer), typeof(Flower)));
            lm.stripesEffect = B.Asset(() => B.Go("StripesEffect", null, typeof(SpriteRenderer)));
            lm.popupScore = B.Asset(() =>
            {
                var g = B.UI("PopupScore", null);
                B.Text(g.transform, "Text").gameObject.AddComponent<Outline>();
                return g;
            });
            lm.showPopupScores = true;
            lm.scoresColors = Enumerable.Range(0, 6).Select(i => Color.white).ToArray();
            lm.scoresColorsOutline = Enumerable.Range(0, 6).Select(i => new Color(0, 0, 0)).ToArray();
            lm.line = B.Go("Line", null, typeof(Line)).GetComponent<Line>();
            lm.TextEffects = effects;
            var boosts = B.UI("Boosts", canvas).transform;
            lm.InGameBoosts = new[] { GameItemType.Bomb, GameItemType.Shovel, GameItemType.Energy, GameItemType.Shuffle }.Select(type => MapDialogs.Boost(boosts, type)).ToArray();
            lm.star1Anim = stars[0];
            lm.star2Anim = stars[1];
            lm.star3Anim = stars[2];
            lm.ingrObject = B.UI("TargetIngr", target);
            lm.blocksObject = Goal("TargetBlocks", "TargetBlocksCount");
            lm.cageTargetObject = Goal("TargetCages", "TargetCagessCount");
            lm.bombTargetObject = Goal("TargetBombs", "TargetBombssCount");
            lm.scoreTargetObject = B.Image(target, "TargetScore").gameObject;
            B.Text(lm.scoreTargetObject.transform, "TargetScoreCount").gameObject.AddComponent<Counter_>();
        });
    }

    /// <summary>A piece: tag and layer Item, a circle collider, a blank sprite a colour.</summary>
    static GameObject Item()
    {
        var g = B.Go("Item", null, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D));
        g.tag = "Item";
        g.layer = LayerMask.NameToLayer("Item");
        g.GetComponent<CircleCollider2D>().radius = 0.75f;
        B.Go("Ingredient", g.transform, typeof(SpriteRenderer));
        B.Add<Item>(g, i =>
        {
            i.Sprite_items = Enumerable.Range(1, 6).Select(n => B.Sprite("item" + n)).ToArray();
            i.sprRenderer = g.GetComponent<SpriteRenderer>();
            i.anim = g.GetComponent<Animator>();
        });
        return g;
    }

    /// <summary>A text that shows once: its clip's end calls AnimationManager.OnFinished, which hides it by its name.</summary>
    static GameObject TextEffect(Transform canvas, string name, string text)
    {
        var g = B.Text(canvas, name, text).gameObject;
        B.Animation(g, true, B.Clip("Show", 1.5f, (1.5f, "OnFinished")));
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
        var g = B.UI("PrePlay", canvas);
        var anim = B.Animation(g, false, B.Clip("StartTarget", 2f, (2f, "Animation_ReadyGo")),
            B.Clip("ReadyGo", 1.5f, (0.1f, "PLaySound_Ready"), (0.8f, "PLaySound_go"), (1.5f, "OnFinished")));
        g.AddComponent<AnimationManager>();
        var p = g.AddComponent<PrePlay>();
        B.Set(p, "PrePlayAnimation", anim);
        B.Set(p, "Descriptiontext", B.Text(g.transform, "Description"));
        foreach (var icon in new[] { "ScoreObj", "BomObj", "CollectObj", "ItemsObj", "BlocksObj", "CagesObj" })
            B.Set(p, icon, B.Image(g.transform, icon).gameObject);
        return p;
    }
}
