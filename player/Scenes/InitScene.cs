/*
 * Builds scene 0 as one root object per manager. Most are bare components; some are filled through
 * setup callbacks with inspector-style values. ItemManager's table comes from ItemData and
 * GameControl's values from GameControlValues, while the fade, NTP and social managers get their
 * settings inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Builds _InitScene (scene 0): the managers that live across scenes, with their inspector values.</summary>
public static class InitScene
{
    public static void Build()
    {
        var app = Make.Go("AppMainManager", null, typeof(AppMainManager));
        // SocialManager shares AppMainManager's object, so both components live on one root.
        Make.Add<SocialManager>(app, s =>
        {
            s.Android_URL = "https://play.google.com/store/apps/details?id=example.puzzle";
            s.iOS_URL = "https://apps.apple.com/app/id0000000000";
            s.email = "support@company.example";
            s.Twitter_HashTag = new List<string> { "#パズル" };
            s.PushText = new List<string> { "パズルで遊んでいます！" };
            s.PicturePath = new List<string> { "share.png" };
        });
        Make.Go("SceneLoadManager", null, typeof(SceneLoadManager));
        var events = Make.Go("MainEventSystem", null, typeof(EventSystem));
        // MainEventSystem holds the EventSystem on its own object. Program's input check treats an
        // active but disabled EventSystem as input being off.
        Make.Add<MainEventSystem>(events, m => m.EvSystems = events.GetComponent<EventSystem>());
        Make.Go("AudioManager", null, typeof(AudioManager));

        var fading = Make.Go("FadingManager");
        var fade = Make.Image(fading.transform, "Fade");
        // The fade image starts inactive, showing the first of the two fade sprites. FadingManager
        // gets the image and both sprites.
        fade.gameObject.SetActive(false);
        var textures = new[] { Make.Sprite("fade_black"), Make.Sprite("fade_white") };
        fade.sprite = textures[0];
        Make.Add<FadingManager>(fading, f => { Make.Set(f, "FadeImage", fade); Make.Set(f, "FadeTexture", textures); });

        Make.Go("PrefsManager", null, typeof(PrefsManager));
        Make.Go("GlobalData", null, typeof(GlobalData));
        // ItemData gives one entry per GameItemType except None, each with four tiers. For
        // example, life gets 5 per tier at 9, 25, 40 and 75; Bomb gets 1, 3, 5 and 10 at 3, 8, 12
        // and 22; types outside the named price groups pay 5, 13, 20 and 36.
        Make.Add<ItemManager>(Make.Go("ItemManager"), m => m.GameItemData = ItemData());
        Make.Add<GameControl>(Make.Go("GameControl"), GameControlValues);
        Make.Go("LIFEManager", null, typeof(LIFEManager));
        // NtpTimeManager is pointed at the loopback address on SntpServer.Port.
        Make.Add<NtpTimeManager>(Make.Go("NtpTimeManager"), n => { Make.Set(n, "NtpServer", "127.0.0.1"); Make.Set(n, "NtpPort", SntpServer.Port); });
        Make.Add<DevConnector>(Make.Go("DevConnector"), d => Make.Set(d, "Android_DevID", "example"));
        Make.Go("QualityManager", null, typeof(QualityManager));
        Make.Go("LocalizationSetting", null, typeof(LocalizationSetting));
        AdsPrefabs.Manager();
        Make.Go("PurchaseManager", null, typeof(PurchaseManager));
    }

    /// <summary>One entry per GameItemType in enum order (the shop indexes it by the type's value), four tiers each.</summary>
    static ItemManager.C_GameItemData[] ItemData() =>
        Enum.GetValues(typeof(GameItemType)).Cast<GameItemType>().Where(t => t != GameItemType.None).OrderBy(t => (int)t)
            .Select(t => new ItemManager.C_GameItemData
            {
                ItemTag = t.ToString(),
                type = t,
                IconImage = Make.Sprite("icon_" + t),
                GetCount = t == GameItemType.life ? new[] { 5, 5, 5, 5 } : new[] { 1, 3, 5, 10 },
                GamePrice = t == GameItemType.life || t == GameItemType.ExtraMoves || t == GameItemType.ExtraTime ? new[] { 9, 25, 40, 75 }
                    : t == GameItemType.Stripes || t == GameItemType.Bomb ? new[] { 3, 8, 12, 22 } : new[] { 5, 13, 20, 36 },
            }).ToArray();

    /// <summary>
    /// Fills GameControl's goal texts, goal sprites, ad events and item template.
    /// </summary>
    static void GameControlValues(GameControl g)
    {
        // Indexed score, blocks, collect, items, cages, bombs (GUI_TextSetting, PrePlay); "%n" is the score, "@" a new line.
        g.targetDiscriptions = new[] { "%n点を@目指そう！", "ブロックを@全部消そう！", "材料を@集めよう！", "お菓子を@集めよう！", "おりを@全部壊そう！", "爆弾を@全部消そう！" };
        g.ingrediendSprites = Enumerable.Range(1, 4).Select(i => Make.Sprite("ingredient" + i)).ToArray();
        // One collected-ingredient record per sprite, ingredient1 to ingredient4, each named after
        // its sprite.
        g.collectedIngredients = g.ingrediendSprites.Select(s => new CollectedIngredients { name = s.name, sprite = s }).ToList();
        g.blockSprite = Make.Sprite("block");
        g.wireBlockSprite = Make.Sprite("wireBlock");
        g.bombSprite = Make.Sprite("bomb");
        g.starSprite = Make.Sprite("star");
        // An interstitial after each lost stage, and after every third won one.
        g.adsEvents = new List<AdEvents> {
            new AdEvents { gameEvent = "OnLose", adType = AdType.AdmobInterstitial },
            new AdEvents { gameEvent = "OnWin", adType = AdType.AdmobInterstitial, everyLevel = 3 },
        };
        // goItem is a separate Item template with the same six item sprites as GameScene's piece,
        // but without its collider, tag or layer.
        Make.Set(g, "goItem", Make.Asset(() =>
        {
            var item = Make.Go("Item").AddComponent<Item>();
            item.Sprite_items = Enumerable.Range(1, 6).Select(i => Make.Sprite("item" + i)).ToArray();
            return item.gameObject;
        }));
    }
}
