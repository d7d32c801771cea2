using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Buying a booster with coins, through ItemManager as the shops call it, on a booted game.</summary>
public class ItemTests
{
    /// <summary>Forgets what PlayerPrefs holds in memory, so the next read comes from its file.</summary>
    static void ReloadPrefs() => typeof(PlayerPrefs).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    [Fact]
    public void BuyingABoosterSpendsItsPriceAndAddsItsCount_OrNothingWhenCoinsAreShort() => InProcess.Run(() =>
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MapScene");
        Engine.Run(1);
        var prefs = SingletonMB<PrefsManager>.Instance;
        var items = SingletonMB<ItemManager>.Instance;
        prefs.Save_GameCoin(100);
        prefs.Save_GameItem(GameItemType.Bomb, 2);
        prefs.SAVE();

        Assert.True(items.BuyItemAndLife(GameItemType.Bomb, 3, 40));
        ReloadPrefs();
        Assert.Equal(60, prefs.Load_GameCoin());
        Assert.Equal(5, prefs.Load_GameItem(GameItemType.Bomb));

        Assert.False(items.BuyItemAndLife(GameItemType.Bomb, 3, 61));
        ReloadPrefs();
        Assert.Equal(60, prefs.Load_GameCoin());
        Assert.Equal(5, prefs.Load_GameItem(GameItemType.Bomb));
        Assert.Equal("Dialog_PaidShop", SingletonMB<Dialog_Manager>.Instance.DialogName.Replace("(Clone)", ""));
    });
}
