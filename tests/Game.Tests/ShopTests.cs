/*
 * Drives the built player through lives, the item shop, the paid shop and coins, and checks the
 * screen dump from Show, the command output and the saved prefs. Most tests start a PlayerSession
 * with seed 1 on a save built from "key=value" prefs and go to the map. A few run inside the
 * game's domain through InProcess.Run and call PrefsManager, LIFEManager and PurchaseManager
 * directly. The life tests take 30 minutes as one refill period and 5 as the cap.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Lives that refill with time, the item shop, the paid shop and coins.</summary>
public class ShopTests
{
    /// <summary>
    /// Marks the first-game gift as taken, so its dialog (which StartTests has to close by hand)
    /// does not cover the map.
    /// </summary>
    const string NoGift = "ItemGet.FirstGame0001=1";
    /// <summary>
    /// Object paths are built by concatenation: each shop dialog is a clone under the dialog
    /// manager, and its content hangs below an Image node.
    /// </summary>
    const string D = "Canvas/Dialog_Manager/", ItemShop = D + "Dialog_ItemShop(Clone)/Image/", Paid = D + "Dialog_PaidShop(Clone)/Image/";
    /// <summary>
    /// The paid shop's two lists; Mini is reached by tapping Shop/ItemList.
    /// </summary>
    const string All = Paid + "Shop/Scroll_Pealent/ItemList_ALL/", Mini = Paid + "Shop/Scroll_Pealent/ItemList_Mini/";

    /// <summary>Starts the player with the given options on a save holding the given prefs ("key=value") and goes to the map.</summary>
    static PlayerSession Map(string args, params string[] prefs) => MapAfter("wait 2", args, prefs);

    /// <summary>The same, running the given command on the title first.</summary>
    static PlayerSession MapAfter(string onTitle, string args, params string[] prefs)
        => PlayerSession.ToMap("--seed 1 " + args, PlayerSession.SaveWith(prefs), onTitle);

    /// <summary>The exit time saved that many minutes ago, as NtpTimeManager saves it.</summary>
    static string ExitedAgo(int minutes) => "Time.DateOfExit=" + DateTime.Now.AddMinutes(-minutes).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Disposes the session first so the player has ended and written its save, so call it last;
    /// the enclosing using disposes it again at scope end.
    /// </summary>
    static string Prefs(PlayerSession p) { p.Dispose(); return p.Prefs(); }

    /// <summary>
    /// The countdown sits under GUI_LifesTimer, or under GUI_LifesTimer/Full when lives are full;
    /// group 2 is the text after the colon, e.g. "29:52". A failed match gives "", since its groups
    /// have empty values.
    /// </summary>
    static string Timer(string show) => Regex.Match(show, @"text Canvas/GUI_LifesTimer(/Full)?: (.*)").Groups[2].Value.Trim();

    [Fact]
    public void ThreeLivesAndThirtyMinutesOfClock_GiveAFourthLifeAndRestartTheTimer()
    {
        // The clock runs on the title, whose frames are cheaper than the map's; the lives count in every scene.
        using var p = MapAfter("wait 1800", "", NoGift, "GameData.Life=3");
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Life: 4", show);
        // The title waited 1800 seconds, exactly one period, so 3 becomes 4 and a fresh countdown
        // has just begun; 29:4x–29:5x allows for the seconds spent reaching the map.
        Assert.Matches(@"^29:[45]\d$", Timer(show));
    }

    [Fact]
    public void TimeAwayRefillsToFiveAndNoMore_AndTheTimerShowsFull()
    {
        // 65 minutes away from 4 lives is two whole periods, which would make 6; the count stops
        // at 5.
        using var p = Map("", NoGift, "GameData.Life=4", ExitedAgo(65));
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Life: 5", show);
        Assert.Contains("text Canvas/GUI_LifesTimer/Full: FULL", show);
        // The trailing colon matches only the plain timer line, so this checks that the running
        // countdown is hidden while only the Full line shows.
        Assert.DoesNotContain("text Canvas/GUI_LifesTimer:", show);
    }

    [Fact]
    public void LifeCountAddsOneLifeForEachWholePeriodAndCarriesTheRest()
    {
        // 95 minutes is three whole periods (1 → 4); the 5 minutes left over count toward the next
        // life, so about 25 minutes remain, 24:xx or 25:xx.
        using var p = Map("", NoGift, "GameData.Life=1", ExitedAgo(95));
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Life: 4", show);
        Assert.Matches(@"^2[45]:\d\d$", Timer(show));
    }

    [Fact]
    public void AStartWithoutTheTimeServerLeavesTheSavedTimeForTheNext()
    {
        var save = PlayerSession.SaveWith(NoGift, "GameData.Life=2", ExitedAgo(10));
        // This first run has no time server and only idles on the title. The second run must still
        // find the exit time from 10 minutes ago: lives stay 2 and the timer shows 30 − 10 = 20
        // minutes less a few seconds.
        using (var p = new PlayerSession("--no-ntp", save)) p.Do("wait 2");
        using var q = PlayerSession.ToMap("--seed 1", save);
        var show = q.Show();
        Assert.Contains("text Canvas/GUI_Life: 2", show);
        Assert.Matches(@"^19:[45]\d$", Timer(show));
    }

    static DateTime? Notice(string output)
    {
        // The time is taken as two space-separated tokens, date and time, and parsed with the
        // invariant culture; there is no match when pausing scheduled nothing.
        var m = Regex.Match(output, @"FelloPush: scheduled hp_max (\S+ \S+) 体力が全回復したよ！");
        return m.Success ? DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : (DateTime?)null;
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesTheLivesFullNoticeForWhenTheyAreFull_AgainAfterARestart_AndNoneWhenFull()
    {
        var save = PlayerSession.SaveWith(NoGift, "GameData.Life=3");
        DateTime due;
        using (var p = PlayerSession.ToMap("--seed 1", save))
        {
            var timer = TimeSpan.ParseExact(Timer(p.Show()), @"mm\:ss", CultureInfo.InvariantCulture);
            // Value throws, and so fails the test, when the pause logged no notice.
            due = Notice(p.Do("pause")).Value;
            // The timer's period, then one more for the second missing life.
            Assert.InRange((due - DateTime.Now - timer).TotalMinutes, 29, 31);
            p.Do("resume");
        }
        // The same save started again must schedule the same moment within 5 seconds, so the due
        // time follows from the saved state and not from a fresh period.
        using (var p = PlayerSession.ToMap("--seed 1", save))
            Assert.InRange((Notice(p.Do("pause")).Value - due).TotalSeconds, -5, 5);
        using (var p = Map("", NoGift, "GameData.Life=5"))
            Assert.Null(Notice(p.Do("pause")));
    }

    [Fact]
    public void ALifeBoughtInTheLifeShopCostsItsPrice()
    {
        using var p = Map("", NoGift, "GameData.Life=2", "Index.000.GameCoin=20");
        p.Do("tap Canvas/Btn_LifeShop");
        p.Do("wait 1");
        // The price is read from the button's own label; int.Parse throws if the label is missing.
        int price = int.Parse(Regex.Match(p.Show(), "text " + Regex.Escape(ItemShop) + @"Shop/ItemLife/Button/Price: (\d+)").Groups[1].Value);
        p.Do("tap " + ItemShop + "Shop/ItemLife/Button");
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Coin: " + (20 - price), show);
        Assert.Contains("text Canvas/GUI_Life: 7", show);   // the first tier's 5 lives on top of 2: the shop may fill over the cap
        // The GetLife view with its close button shows the purchase went through.
        Assert.Contains("button " + ItemShop + "GetLife/Close", show);
    }

    [Fact]
    public void AStartWithNoLivesOpensTheLifeShopAndNoStage()
    {
        // Stage 1 is cleared so Stage2 can be opened from the map.
        using var p = Map("", PlayerSession.Cleared(1).Concat(new[] { NoGift, "GameData.Life=0" }).ToArray());
        p.Do("click LevelsMap/Stage2");
        p.Do("wait 1");
        // Output from the tap and the following 3 seconds is joined, so a scene load at any point
        // in that span fails the next assertion.
        var output = p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start") + p.Do("wait 3");
        Assert.DoesNotContain("loaded scene", output);
        var show = p.Show();
        Assert.Contains("scene: MapScene", show);
        Assert.Contains("dialogs: Dialog_ItemShop(Clone)", show);
        Assert.Contains("button " + ItemShop + "Shop/ItemLife/Button", show);
    }

    [Fact]
    public void ABoosterTierBoughtWithEnoughCoinsAddsItsCount_WithTooFewOpensThePaidShop()
    {
        using var p = Map("", PlayerSession.Cleared(1).Concat(new[] { NoGift, "Index.000.GameCoin=10" }).ToArray());
        p.Do("click LevelsMap/Stage2");
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Boost/Stripes");
        p.Do("wait 1");
        var show = p.Show();
        // The expected text comes from the CSV copied beside the test assembly: the second column
        // of the Description_Stripes row, with '@' turned into the two characters backslash and n,
        // as Show prints a line break.
        var description = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/CSV/ItemDescription.csv"))
            .First(l => l.StartsWith("Description_Stripes,")).Split(',')[1].Replace("@", "\\n");
        Assert.Contains("text " + ItemShop + "Shop/ItemBoost/BoostDescription: " + description, show);
        // Kept as a string, e.g. "x3" gives "3", to compare against the confirmation dialog and
        // the saved pref.
        var count = Regex.Match(show, Regex.Escape(ItemShop) + @"Shop/ItemBoost/Buy2/Count: x(\d+)").Groups[1].Value;
        int price = int.Parse(Regex.Match(show, Regex.Escape(ItemShop) + @"Shop/ItemBoost/Buy2/Price: (\d+)").Groups[1].Value);
        p.Do("tap " + ItemShop + "Shop/ItemBoost/Buy2");
        show = p.Show();
        Assert.Contains("text " + ItemShop + "getBoost/Image/itemCount: x" + count, show);
        Assert.Contains("text Canvas/GUI_Coin: " + (10 - price), show);
        p.Do("tap " + ItemShop + "getBoost/Close");
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Boost/Colorful_bomb");
        p.Do("wait 1");
        // After the first purchase only 10 − price coins remain, too few for this tier, so the
        // paid shop opens and nothing is spent.
        p.Do("tap " + ItemShop + "Shop/ItemBoost/Buy4");
        p.Do("wait 1");
        show = p.Show();
        Assert.Contains("dialogs: Dialog_PaidShop(Clone)", show);
        Assert.Contains("text Canvas/GUI_Coin: " + (10 - price), show);
        var prefs = Prefs(p);
        // Saved prefs are tab-separated, so this is the key followed by the bought count.
        Assert.Contains("GameItem.Stripes\t" + count, prefs);
        Assert.DoesNotContain("GameItem.Colorful_bomb", prefs);
    }

    [Fact]
    public void APaidShopPurchaseIsDeclinedAndGrantsNothing()
    {
        using var p = Map("", NoGift);
        p.Do("tap Canvas/Btn_PaidShop");
        p.Do("wait 1");
        Assert.Contains("text " + All + "special01/Button/moneyInfo: ¥120", p.Show());
        // With no approval set, the purchase reports itself declined.
        Assert.Contains("special01 declined", p.Do("tap " + All + "special01/Button"));
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Coin: 0", show);
        // The bundle stays listed, and no Paid.special01 pref is saved.
        Assert.Contains("button " + All + "special01/Button", show);
        Assert.DoesNotContain("Paid.special01", Prefs(p));
    }

    /// <summary>In the game's domain: the map, its first gift taken, the paid shop open.</summary>
    static void PaidShop()
    {
        InProcess.InMap();
        InProcess.Do("tap Canvas/Btn_PaidShop");
        InProcess.Do("wait 1");
    }

    [Fact]
    public void ATestApprovedSpecial01AddsItsCoinsAndThreeItemsAndLeavesBothLists() => InProcess.Run(() =>
    {
        PaidShop();
        PurchaseManager.Approved = "special01";   // the test's own approval; the billing stand-in declines all else
        InProcess.Do("tap " + All + "special01/Button");
        // The coins appear straight after the tap, with no wait.
        Assert.Contains("text Canvas/GUI_Coin: 21", InProcess.Do("show"));
        InProcess.Do("tap " + Paid + "GetView/Close");
        InProcess.Do("wait 1");
        // Closing and reopening the shop rebuilds the lists, which now leave out the bought
        // bundle.
        InProcess.Do("tap Canvas/Btn_PaidShop");
        InProcess.Do("wait 1");
        var show = InProcess.Do("show");
        Assert.DoesNotContain(All + "special01", show);
        Assert.Contains("button " + All + "special02/Button", show);
        InProcess.Do("tap " + Paid + "Shop/ItemList");
        show = InProcess.Do("show");
        Assert.DoesNotContain(Mini + "special01", show);
        Assert.Contains("button " + Mini + "special02/Button", show);
        // Only special01 was approved, so buying from the Mini list still declines.
        Assert.Contains("special02 declined", InProcess.Do("tap " + Mini + "special02/Button"));
        var prefs = SingletonMB<PrefsManager>.Instance;
        foreach (var item in new[] { GameItemType.Shovel, GameItemType.Shuffle, GameItemType.Colorful_bomb }) Assert.Equal(1, prefs.Load_GameItem(item));
        Assert.Equal(21, prefs.Load_GameCoin());
    });

    [Fact]
    public void LifeAddStopsAtTheCapUnlessItMayRecoverOverIt() => InProcess.Run(() =>
    {
        var prefs = SingletonMB<PrefsManager>.Instance;
        prefs.Save_Life(4);
        // 4 + 3 = 7 is clipped to MAX_LIFE.
        SingletonMB<LIFEManager>.Instance.Life_Add(3);          // as a win's refund adds: up to the cap
        Assert.Equal(LIFEManager.MAX_LIFE, prefs.Load_Life());
        SingletonMB<LIFEManager>.Instance.Life_Add(1);          // at the cap: nothing
        Assert.Equal(LIFEManager.MAX_LIFE, prefs.Load_Life());
        // With the second argument true, 5 more on top of the cap of 5 gives 10.
        SingletonMB<LIFEManager>.Instance.Life_Add(5, true);    // as the life shop adds: over the cap
        Assert.Equal(10, prefs.Load_Life());
    });

    [Fact]
    public void LifeSpendAtZeroOpensTheLifeShopAndSpendsNothing()
    {
        // The --debug option exposes the DebugManager buttons used below.
        using var p = Map("--debug", NoGift, "GameData.Life=1");
        p.Do("tap DebugManager/Btn_Debug");
        // The first spend takes 1 life to 0 and opens nothing.
        p.Do("tap DebugManager/DebugView/Call_Debug_LifeSpend");
        var show = p.Show();
        Assert.Contains("text Canvas/GUI_Life: 0", show);
        Assert.Contains("dialogs: none", show);
        // Spending at 0 leaves the count at 0 and opens the life shop.
        p.Do("tap DebugManager/DebugView/Call_Debug_LifeSpend");
        p.Do("wait 1");
        show = p.Show();
        Assert.Contains("text Canvas/GUI_Life: 0", show);
        Assert.Contains("dialogs: Dialog_ItemShop(Clone)", show);
    }

    [Fact]
    public void TheMiniListShowsTheFirstUnboughtBundleOnly_ThenTheCoinItems()
    {
        // One bundle bought shows only special02; with three bought, the coin items show instead.
        foreach (var (bought, shown) in new[] { (1, new[] { "special02" }), (3, new[] { "item_02", "item_03", "item_04" }) })
        {
            // Marks bundles special01 up to special0N as bought.
            using var p = Map("", new[] { NoGift }.Concat(Enumerable.Range(1, bought).Select(i => "Paid.special0" + i + "=1")).ToArray());
            p.Do("tap Canvas/Btn_PaidShop");
            p.Do("wait 1");
            p.Do("tap " + Paid + "Shop/ItemList");
            // Matches come in Show's order, and Assert.Equal compares the sequences in that order.
            var listed = Regex.Matches(p.Show(), "button " + Regex.Escape(Mini) + @"(\w+)/Button").Cast<Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(shown, listed);
        }
    }
}
