/*
 * Drives the game through scripted runs to check the upgrade buttons, the level gift, table and
 * map unlocks and the HUD's choice of map. Each test writes saved-game entries with GameRun.Save,
 * then hands GameRun.Play a script of frames, click, drag and show commands and gets back the text
 * the run printed. Show builds the show commands, and Is or GameRun.Shown picks a path's printed
 * line out of that text. The path constants are spliced together to name objects in the scene. A
 * test may call Save and Play again on the same run to replay from a new saved state.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs 4, 5, 6, 7, 8 and 22 (upgrades, level gift, table and map unlocks, map on screen), played
/// through the example from a saved game with the guide finished.
/// </summary>
public class UpgradeTests
{
    /// <summary>
    /// Hud, Panel and Gift end in a slash so a child name can be appended directly; Map takes a map
    /// index next, as in Map + "0/table/table1".
    /// </summary>
    const string Hud = "MainTableUI/mainButton/";
    const string View = "GameController/MapRoot/MapRroup/CyttingMapsScrollGroup";
    const string Map = View + "/Viewport/Content/MapGroupItem";
    const string Panel = "UpgradePanelUI/";
    const string Gift = "PriceGiftPanelUI/";
    const string Vip = "MainTableUI/top/BuffRoot/BuffBtnRoot/VipTipBtn";

    /// <summary>
    /// Each path becomes "\nshow path" and a trailing newline is added, so Show("a", "b") gives
    /// "\nshow a\nshow b\n". That is why callers put it straight after "frames 1" and follow it
    /// directly with "click ...".
    /// </summary>
    static string Show(params string[] paths) => string.Concat(paths.Select(p => "\nshow " + p)) + "\n";

    /// <summary>Asserts the shown line of path: "active=... text=... interactable=..." and the rest.</summary>
    static void Is(string output, string path, string expected, int nth = -1)
    {
        // nth is passed on to GameRun.Shown; callers pass 0, 1 or 2 to pick one of several show
        // blocks for the same path.
        string line = GameRun.Shown(output, path, nth);
        // Only the start of the line is compared, so the position and anything else after the
        // expected fields are ignored. The whole line is the failure message.
        Assert.True(line.StartsWith(path + ": " + expected), line);
    }

    [Fact]
    public void HudUpgradesBuyALevelUpToTheMax()
    {
        using var run = new GameRun();
        run.Save("CurrentMoney=6000000", "currenGuestLevelList=8,0,0,0,0,0", "currenMoneyLevelList=8,0,0,0,0,0");
        // Sets a saved level of 8 on the first entry of the guest and money lists, then clicks
        // service, speed and profit once each. Of the 6,000,000 held, 5,249.8K is spent and
        // $750.2K is left.
        string o = run.Play("frames 200\nclick " + Hud + "service\nclick " + Hud + "speed\nclick " + Hud + "profit\nframes 60"
            + Show(Hud + "service", Hud + "service/LV", Hud + "service/cost", Hud + "speed/LV", Hud + "speed/cost", Hud + "profit", Hud + "profit/LV", "MainTableUI/top/money"));
        Is(o, Hud + "service", "active=True interactable=False");
        Is(o, Hud + "service/LV", "active=True text=\"/1.4s\"");
        Is(o, Hud + "service/cost", "active=True text=\"MAX\"");
        Is(o, Hud + "speed/LV", "active=True text=\"Lv2\"");
        Is(o, Hud + "speed/cost", "active=True text=\"$3.0K\"");
        // 750.2K left: the profit level (7.9M) cannot be paid, its click bought nothing.
        Is(o, Hud + "profit", "active=True interactable=False");
        Is(o, Hud + "profit/LV", "active=True text=\"$ x9 \"");
        Is(o, "MainTableUI/top/money", "active=True text=\"$750.2K\"");
    }

    /// <summary>HUD service/speed/profit, then the panel's seat/barber/style rows of table 1.</summary>
    [Theory]
    [InlineData("1000", "0", "0", "0", "True True False False True False", "\"$800 \" \"$1.0K\" \"$1.2K\" \"$1.5K\" \"$1.0K\" \"$2.0K\"")]
    [InlineData("999999999", "9", "3", "9", "False False False False False False", "\"MAX\" \"MAX\" \"MAX\" \"MAX\" \"MAX\" \"MAX\"")]
    public void UpgradeButtonsNeedTheMoneyAndALevelBelowTheTop(string money, string hud, string row, string barber, string on, string costs)
    {
        using var run = new GameRun();
        // The three HUD lists get the same level, and seat and style share the row level, so one
        // InlineData row covers all six upgrades.
        run.Save("CurrentMoney=" + money, "currenGuestLevelList=" + GameRun.List(hud, "0", 6), "currenCustomCutHairSpeedLevelList=" + GameRun.List(hud, "0", 6),
            "currenMoneyLevelList=" + GameRun.List(hud, "0", 6), "seatLevel=" + GameRun.List(row, "0", 24), "hairStyleLevel=" + GameRun.List(row, "0", 24), "BarberLevel=" + GameRun.List(barber, "0", 24));
        string[] rows = { Hud + "service", Hud + "speed", Hud + "profit", Panel + "item1", Panel + "item2", Panel + "item3" };
        // HUD rows are themselves buttons, while each panel row's button is its child "Button".
        string[] buttons = rows.Select(r => r.StartsWith(Panel) ? r + "/Button" : r).ToArray();
        string[] costTexts = rows.Select(r => r + "/cost").ToArray();
        string o = run.Play("frames 200\nclick " + Map + "0/table/table1/levelUp\nframes 1" + Show(buttons.Concat(costTexts).ToArray()));
        // Takes what lies between from and to in the shown line. The text is cut at " pos=" rather
        // than at a space because cost texts such as "$800 " contain spaces.
        string Part(string path, string from, string to) => GameRun.Shown(o, path).Split(from)[1].Split(to)[0];
        Assert.Equal(on, string.Join(" ", buttons.Select(b => Part(b, "interactable=", " "))));
        Assert.Equal(costs, string.Join(" ", costTexts.Select(c => Part(c, "text=", " pos="))));
    }

    [Fact]
    public void LevelButtonRaisesTheLevelAndPaysTheGift()
    {
        using var run = new GameRun();
        run.Save("LevelNum=3", "CurrentExperence=100000", "CurrentMoney=1000");
        // The video is not ready yet at frame 110: the claim button waits greyed; later it pays twice.
        string o = run.Play("frames 110\nclick MainTableUI/top/LevelBtn\nframes 1" + Show(Gift + "ClaimBtn", Gift + "ClaimBtn/loading", Map + "1/LockMap/VideoUnLockBtn/levelUnLockvedio")
            + "click " + Gift + "ClaimBtn\nframes 120" + Show(Gift + "ClaimBtn/loading") + "click " + Gift + "ClaimBtn\nframes 120"
            + Show(Gift.TrimEnd('/'), "MainTableUI/top/LevelBtn", "MainTableUI/top/level", "MainTableUI/top/money"));
        Is(o, Gift + "ClaimBtn", "active=True interactable=False");
        Is(o, Gift + "ClaimBtn/loading", "active=True text=\"loading...\"", 0);
        Assert.Contains("click " + Gift + "ClaimBtn: nothing", o);
        // The video counter on map 1's lock is read while the gift panel is still open.
        Is(o, Map + "1/LockMap/VideoUnLockBtn/levelUnLockvedio", "active=True text=\"0/3\"");
        Is(o, Gift + "ClaimBtn/loading", "active=True text=\"Watch Video\"");
        Is(o, "PriceGiftPanelUI", "active=False");
        Is(o, "MainTableUI/top/LevelBtn", "active=False");
        Is(o, "MainTableUI/top/level", "active=True text=\"5\"");
        Is(o, "MainTableUI/top/money", "active=True text=\"$9.1K\"");

        run.Save("LevelNum=3", "CurrentExperence=100000", "CurrentMoney=1000");
        // Leaving by Exit instead of claiming turns 1000 into $5.0K, a 4.0K gift. The run above
        // that claimed it ended at $9.1K.
        o = run.Play("frames 200\nclick MainTableUI/top/LevelBtn\nframes 1\nclick " + Gift + "Exit\nframes 60" + Show("MainTableUI/top/money"));
        Is(o, "MainTableUI/top/money", "active=True text=\"$5.0K\"");
    }

    [Fact]
    public void TableUpgradePanelBuysEachRow()
    {
        using var run = new GameRun();
        run.Save("CurrentMoney=10000");
        // Each row is bought once, and item1 is clicked again after 60 frames. From 10,000, the
        // three buys leave $5.5K, so 4.5K was spent.
        string o = run.Play("frames 200\nclick " + Map + "0/table/table1/levelUp\nframes 1\nclick " + Panel + "item1/Button\nclick " + Panel + "item2/Button\nclick "
            + Panel + "item3/Button\nframes 60\nclick " + Panel + "item1/Button"
            + Show(Panel + "ItemIcon/title", Panel + "item1/level", Panel + "item1/cost", Panel + "item1/Button", Panel + "item2/itemPrice", Panel + "item2/level",
                Panel + "item3/itemPrice", Panel + "item3/level", "MainTableUI/top/money") + "click " + Panel + "Exit" + Show("UpgradePanelUI"));
        Is(o, Panel + "ItemIcon/title", "active=True text=\"Tony\"");
        Is(o, Panel + "item1/level", "active=True text=\"2/4\"");
        Is(o, Panel + "item2/level", "active=True text=\"2/10\"");
        Is(o, Panel + "item2/itemPrice", "active=True text=\"20 \"");
        Is(o, Panel + "item3/level", "active=True text=\"2/4\"");
        Is(o, Panel + "item3/itemPrice", "active=True text=\"x2\"");
        // 5.5K left: the next seat level (7.5K) stays greyed and its click buys nothing.
        Is(o, Panel + "item1/cost", "active=True text=\"$7.5K\"");
        Is(o, Panel + "item1/Button", "active=True interactable=False");
        Assert.Contains("click " + Panel + "item1/Button: nothing", o);
        Is(o, "MainTableUI/top/money", "active=True text=\"$5.5K\"");
        Is(o, "UpgradePanelUI", "active=False");
    }

    [Fact]
    public void LockedTableUnlocksForItsPrice()
    {
        using var run = new GameRun();
        string t = Map + "0/table/table";
        run.Save("LevelNum=1", "CurrentMoney=2000");
        // With 2000 at LevelNum=1, table 2 shows its $3.0K price and stays greyed. Table 3 shows
        // the level it needs instead of a price.
        string o = run.Play("frames 200\nclick " + t + "2/levelUp" + Show(t + "2/levelUp", t + "2/levelUp/tips", t + "3/levelUp/tips", "MainTableUI/top/money"));
        Is(o, t + "2/levelUp/tips", "active=True text=\"$3.0K\"");
        Is(o, t + "3/levelUp/tips", "active=True text=\"Lv3\"");
        Is(o, t + "2/levelUp", "active=True interactable=False");
        Assert.Contains("click " + t + "2/levelUp: nothing", o);

        run.Save("LevelNum=1", "CurrentMoney=3000"); // exactly the price
        // After paying exactly 3000 the money is zero. The $120.0 shown after 3000 frames comes
        // only from cuts made since.
        o = run.Play("frames 200" + Show(t + "2/levelUp") + "click " + t + "2/levelUp\nframes 3000" + Show("MainTableUI/top/money", t + "2/tableRoot/Barber1/priceTex"));
        Is(o, t + "2/levelUp", "active=True interactable=True");
        Is(o, "MainTableUI/top/money", "active=True text=\"$120.0 \""); // paid, then cuts since
        Is(o, t + "2/tableRoot/Barber1/priceTex", "active=True text=\"+15 \"");
    }

    [Fact]
    public void LockedMapUnlocksByPayingOrByVideos()
    {
        using var run = new GameRun();
        string m = Map + "1/LockMap/";
        run.Save("LevelNum=5", "CurrentMoney=100000");
        // The first Button click does nothing, since 100,000 is below map 1's $200.0K price. Two
        // video clicks, each followed by 200 frames, turn the price text into "Free", and the next
        // click unlocks the map.
        string o = run.Play("frames 200\nclick " + m + "Button\nclick " + m + "VideoUnLockBtn\nframes 200\nclick " + m + "VideoUnLockBtn\nframes 200"
            + Show(m + "Button/levelUnLock") + "click " + m + "Button\nframes 60" + Show(Map + "1/LockMap"));
        Assert.Contains("click " + m + "Button: nothing", o);
        Is(o, m + "Button/levelUnLock", "active=True text=\"Free\"");
        Is(o, Map + "1/LockMap", "active=False");

        run.Save("LevelNum=5", "CurrentMoney=300000");
        // Paying 200,000 of 300,000 leaves the first shown money at $100.0K. After more frames the
        // VIP button is clicked, then the VIP window's claim.
        o = run.Play("frames 200\nclick " + m + "Button\nframes 60" + Show(Map + "1/LockMap", "MainTableUI/top/money")
            + "frames 3000" + Show(Map + "1/table/table1/tableRoot/Barber1/priceTex") + "frames 2800\nclick " + Vip + "\nframes 60" + Show("VideoTipsWindows/faster", "MainTableUI/top/money")
            + "click VideoTipsWindows/ClaimBtn\nframes 120" + Show("MainTableUI/top/money"));
        Is(o, Map + "1/LockMap", "active=False");
        Is(o, "MainTableUI/top/money", "active=True text=\"$100.0K\"", 0);
        Is(o, Map + "1/table/table1/tableRoot/Barber1/priceTex", "active=True text=\"+150 \"");
        // The new map's VIPs start with it: one comes by vipShowTime and pays ten of its cuts.
        Is(o, "VideoTipsWindows/faster", "active=True text=\"VIP Customer\"");
        Is(o, "MainTableUI/top/money", "active=True text=\"$103.5K\"");
    }

    [Theory]
    [InlineData("LevelNum=0", "2", "Unlock地图2", "False", "active=False")]
    [InlineData("LevelNum=0", "1", "Lv6", "False", "active=False")]
    [InlineData("LevelNum=4", "1", "Lv6", "False", "active=True text=\"0/3\"")]
    [InlineData("LevelNum=5", "1", "$200.0K", "False", "active=True text=\"0/2\"")]
    [InlineData("LevelNum=5;CurrentMoney=200000", "1", "Unlock", "True", "active=True text=\"0/2\"")]
    [InlineData("LevelNum=5;WatchVideoUnlockMapNum=2", "1", "Free", "True", "active=False")]
    public void MapLockTextsFollowItsState(string state, string map, string text, string on, string video)
    {
        using var run = new GameRun();
        // Entries are joined with ';' so one InlineData string can carry several saved keys.
        run.Save(state.Split(';'));
        string m = Map + map + "/LockMap/";
        // No clicks are made; only the lock's texts after loading are checked against the saved
        // state.
        string o = run.Play("frames 200" + Show(m + "Button", m + "Button/levelUnLock", m + "VideoUnLockBtn/levelUnLockvedio"));
        Is(o, m + "Button/levelUnLock", "active=True text=\"" + text + "\"");
        Is(o, m + "Button", "active=True interactable=" + on);
        Is(o, m + "VideoUnLockBtn/levelUnLockvedio", video);
    }

    [Fact]
    public void MapUnderTheViewBecomesTheHudMap()
    {
        using var run = new GameRun();
        // Only the first two maps are unlocked, and only map 1 has a saved guest level (2).
        run.Save("CurrentMoney=5000", "MaxUnlockMapId=1", "mapIsUnLock=True,True,False,False,False,False", "currenGuestLevelList=0,2,0,0,0,0");
        string s = Show(Hud + "service", Hud + "service/LV", Hud + "service/cost", Hud + "service/lock");
        // The same show block is read three times. Before dragging it matches map 1's level 2
        // (/4.2s, $216.0K, which is beyond the 5000 held). After drag 3000 it matches an unlocked
        // level-0 map. After drag -6000 it matches a locked map, with "-", an empty cost and the
        // lock shown.
        string o = run.Play("frames 200" + s + "drag " + View + " 3000\nframes 31" + s + "drag " + View + " -6000\nframes 31" + s);
        Is(o, Hud + "service/LV", "active=True text=\"/4.2s\"", 0);
        Is(o, Hud + "service/cost", "active=True text=\"$216.0K\"", 0);
        Is(o, Hud + "service", "active=True interactable=False", 0);
        Is(o, Hud + "service/LV", "active=True text=\"/5s\"", 1);
        Is(o, Hud + "service", "active=True interactable=True", 1);
        Is(o, Hud + "service/lock", "active=False", 1);
        Is(o, Hud + "service/LV", "active=True text=\"-\"", 2);
        Is(o, Hud + "service/cost", "active=True text=\"\"", 2);
        Is(o, Hud + "service/lock", "active=True", 2);

        // Deleting the prefs file makes the next Play start without the saved state. There the
        // drag does nothing, and the content keeps its position.
        File.Delete(run.PrefsFile);
        o = run.Play("frames 200\ndrag " + View + " -3000" + Show(View + "/Viewport/Content"));
        Assert.Contains("drag: nothing", o);
        Is(o, View + "/Viewport/Content", "active=True pos=(0, 18891)");
    }
}
