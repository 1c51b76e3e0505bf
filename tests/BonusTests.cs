/*
 * Drives the game in its own process through GameRun and checks the printed `show` lines and the
 * PlayerPrefs file it writes, for away-time earnings, the speed-up, VIP and booking offers and the
 * new-player guide. Each test writes a save with Save, then runs one or more Plays; each Play is a
 * fresh start that continues from the same save file. Time in the command scripts is counted in
 * frames. BuffTimeTests instead calls one MapRoot method in process and restores the static data
 * it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9, 10, 12, 13 and 15 through the example: away-time earnings, the three bonuses and the guide.</summary>
public class BonusTests
{
    /// <summary>
    /// Map 0's entry in the map scroll group; the booking test swaps Item0 for Item1 to reach map
    /// 1.
    /// </summary>
    const string Map = "GameController/MapRoot/MapRroup/CyttingMapsScrollGroup/Viewport/Content/MapGroupItem0";
    /// <summary>
    /// Parent of the offer buttons the tests click: AddSpeedBuff, VipTipBtn and
    /// BookAddCustomBuffBtn.
    /// </summary>
    const string Btns = "MainTableUI/top/BuffRoot/BuffBtnRoot";
    /// <summary>
    /// Countdown shown while a speed-up runs; its clockTimeNumText reads minutes:seconds left of
    /// the 60 s SpeedUpDuration that GameRun.Save writes.
    /// </summary>
    const string Clock = "MainTableUI/top/BuffRoot/TimeCount";
    /// <summary>
    /// Offer window opened by an offer button: its faster text names the offer, ClaimBtn accepts it
    /// and Exit refuses it.
    /// </summary>
    const string Tips = "VideoTipsWindows";

    /// <summary>
    /// Rep(",0", 3) gives ",0,0,0"; used to pad the per-table lists and to repeat a block of
    /// commands.
    /// </summary>
    static string Rep(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

    // A player with only map 0's first table, barber level 1 (a cut pays 10), $1000; left `away` s ago (0: no exit time).
    static void Save(GameRun run, int guide, long away, int money = 1000) => run.Save("GatherImdex=" + (away == 0 ? 0 : TimeHelper.ConvertDateTimeInt(DateTime.Now) - away),
        "CurrentMoney=" + money, "IsFinishNewPlayerGuide=" + guide, "BarberLevel=1" + Rep(",0", 23));

    /// <summary>
    /// Reads one key back from the "strings" object of the PlayerPrefs JSON, the layout
    /// GameRun.Save writes; it fails if the key is absent.
    /// </summary>
    static string Saved(GameRun run, string key) => JsonNode.Parse(File.ReadAllText(run.PrefsFile))["strings"][key].GetValue<string>();

    /// <summary>
    /// Checks only the last `show` line for the path; GameRun.Shown fails the test if the path was
    /// never shown.
    /// </summary>
    static void Has(string output, string path, string expected) => Assert.Contains(expected, GameRun.Shown(output, path));

    /// <summary>
    /// The first start closes the away panel and is paid 200 once; the second start, from a
    /// rewritten save, claims through the video and is paid twice.
    /// </summary>
    [Fact]
    public void Job09_AwayTimePaysOnceOnExitAndTwiceAfterAVideo()
    {
        using var run = new GameRun();
        Save(run, 5, 3600); // 10 a cut × 3600 s / 180 = 200
        string o = run.Play("frames 200\nshow OutLinePanelUI/PriceNumTxt\nclick OutLinePanelUI/Exit\nframes 60\nshow OutLinePanelUI\nshow MainTableUI/top/money");
        Has(o, "OutLinePanelUI/PriceNumTxt", "text=\"$200.0\"");
        Has(o, "OutLinePanelUI", "active=False");
        // 1000 + 200 = 1200, which the HUD prints as $1.2K.
        Has(o, "MainTableUI/top/money", "text=\"$1.2K\"");
        // Rewritten so the second start again begins at $1000, one hour away, rather than
        // continuing from the first play's money and exit time.
        Save(run, 5, 3600);
        o = run.Play("frames 300\nshow OutLinePanelUI/ClaimBtn/loading\nclick OutLinePanelUI/ClaimBtn\nframes 120\nshow OutLinePanelUI\nshow MainTableUI/top/money");
        // Outside the guide the claim button asks for a video; Job15 expects "Free" during the
        // guide.
        Has(o, "OutLinePanelUI/ClaimBtn/loading", "text=\"Watch Video\"");
        Has(o, "OutLinePanelUI", "active=False");
        // 1000 + 2 × 200 = 1400.
        Has(o, "MainTableUI/top/money", "text=\"$1.4K\"");
        // Play overwrites Errors, so this checks the second start's error output only.
        Assert.Equal("", run.Errors);
    }

    /// <summary>
    /// The away time that is paid is clamped to 60 s at the bottom and 7200 s at the top.
    /// </summary>
    [Theory]
    [InlineData(45, null)]         // under 60 s away: no panel
    [InlineData(20000, "$400.0")]  // counted as 7200 s: 10 × 7200 / 180
    public void AwayTimeHasA60SecondFloorAndA7200SecondCap(long away, string shown)
    {
        using var run = new GameRun();
        Save(run, 5, away);
        string o = run.Play("frames 200\nshow OutLinePanelUI/PriceNumTxt");
        // With no panel, `show` prints a not-found line instead of a state line, so Has, which
        // needs a shown line, cannot be used.
        if (shown == null) Assert.Contains("not found: OutLinePanelUI/PriceNumTxt", o);
        else Has(o, "OutLinePanelUI/PriceNumTxt", "text=\"" + shown + "\"");
    }

    /// <summary>
    /// An ignored offer hides by itself, and an accepted speed-up shortens every cut until its
    /// minute runs out.
    /// </summary>
    [Fact]
    public void Job10_SpeedUpOfferClosesWhenIgnoredAndAVideoSpeedsBarbersUpForAMinute()
    {
        using var run = new GameRun();
        Save(run, 5, 0);
        // Barber 1's progress bar at map 0's first table, sampled once a frame for 420 frames
        // while the speed-up runs.
        string bar = Map + "/table/table1/tableRoot/Barber1/RoationPoint/bar";
        // Offered at 120 s of play and ignored; offered again at 240 s and taken.
        string o = run.Play("frames 7500\nshow " + Btns + "/AddSpeedBuff\nframes 900\nshow " + Btns + "/AddSpeedBuff\nframes 6300\nclick " + Btns +
            "/AddSpeedBuff\nframes 30\nshow " + Tips + "/faster\nclick " + Tips + "/ClaimBtn\nframes 670\nshow " + Clock + "/clockTimeNumText\n" +
            Rep("frames 1\nshow " + bar + "\n", 420) + "frames 2600\nshow " + Clock);
        // Index 0 is the show after 7500 frames, with the offer open; index 1 is 900 frames later,
        // after it has closed unclaimed.
        Assert.Contains("active=True interactable=True", GameRun.Shown(o, Btns + "/AddSpeedBuff", 0));
        Assert.Contains("active=False", GameRun.Shown(o, Btns + "/AddSpeedBuff", 1));
        Has(o, Tips + "/faster", "text=\"Speed Up\"");
        Has(o, Clock + "/clockTimeNumText", "active=True text=\"0:50\"");
        // A cut fills its bar in a quarter of the normal second while the speed-up runs.
        string cuts = string.Concat(o.Split('\n').Where(l => l.StartsWith(bar + ": ")).Select(l => l.Contains("20000") ? '-' : 'x'));
        // Each sampled line becomes '-' if it contains 20000 and 'x' otherwise. Splitting on '-'
        // gives the runs of consecutive 'x' frames, and the longest run must be between 1 and 20
        // frames.
        int longest = cuts.Split('-').Max(s => s.Length);
        Assert.InRange(longest, 1, 20);
        // 2600 frames later the speed-up has ended and the countdown is hidden.
        Has(o, Clock, "active=False");
    }

    /// <summary>
    /// Parses the nth money line: it takes the text between the first pair of quotes and trims '$'
    /// and spaces, so "$105" gives 105. A K-suffixed value would not parse, so Job12 starts with no
    /// money.
    /// </summary>
    static float Money(string output, int nth) => float.Parse(GameRun.Shown(output, "MainTableUI/top/money", nth).Split('"')[1].Trim('$', ' '), System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// The first start accepts VIP through the offer button and video. The second taps the VIP seat
    /// and refuses.
    /// </summary>
    [Fact]
    public void Job12_AcceptedVipPaysTenCutsAndRefusedVipLeavesUnpaid()
    {
        using var run = new GameRun();
        Save(run, 5, 0, 0); // money under 1000 shows in whole coins
        string o = run.Play("frames 6300\nclick " + Btns + "/VipTipBtn\nframes 60\nshow " + Tips + "/faster\nshow MainTableUI/top/money\nclick " + Tips +
            "/ClaimBtn\nframes 120\nshow MainTableUI/top/money\nframes 380\nshow VipPricePanel/PriceNumTxt");
        Has(o, Tips + "/faster", "text=\"VIP Customer\"");
        Assert.InRange(Money(o, 1) - Money(o, 0), 100, 110); // 10 × one cut of 10, and at most one cut meanwhile
        // The payment panel repeats the same 10 × 10 price.
        Has(o, "VipPricePanel/PriceNumTxt", "text=\"$100.0\"");
        // Reset to zero money so the refusal run also reads whole-coin amounts.
        Save(run, 5, 0, 0);
        o = run.Play("frames 6300\nclick " + Map + "/vip/seat\nframes 60\nshow MainTableUI/top/money\nclick " + Tips + "/Exit\nframes 600\nshow VipPricePanel\n" +
            "show " + Btns + "/VipTipBtn\nshow MainTableUI/top/money");
        // A refused VIP never opens the payment panel, and the offer button is withdrawn.
        Assert.Contains("not found: VipPricePanel", o);
        Has(o, Btns + "/VipTipBtn", "active=False");
        // The bound of 30 allows up to three ordinary cuts of 10 over the 600 frames and no VIP
        // payment.
        Assert.InRange(Money(o, 1) - Money(o, 0), 0, 30);
    }

    /// <summary>
    /// An accepted booking video raises the waiting count by at least 5. An unclaimed offer lapses,
    /// also when it is made on a map that is not on screen.
    /// </summary>
    [Fact]
    public void Job13_BookingVideoSendsExtraCustomersAndTheOfferExpires()
    {
        using var run = new GameRun();
        Save(run, 5, 0);
        // Booking counter at map 0's book seat; the count is the text between the first pair of
        // quotes.
        string num = Map + "/BookSeat/bookNumBg/bookNum";
        // The queue falls from 6 to 5 at about 42 s; the offer is taken once, and ignored in a second start.
        string o = run.Play("frames 2600\nshow " + num + "\nclick " + Btns + "/BookAddCustomBuffBtn\nframes 60\nshow " + Tips + "/faster\nclick " + Tips +
            "/ClaimBtn\nframes 600\nshow " + num);
        Has(o, Tips + "/faster", "text=\"Bookings\"");
        // The count after the video must be at least 5 above the count read just before the offer;
        // o is passed as the failure message so the full output shows.
        Assert.True(int.Parse(GameRun.Shown(o, num).Split('"')[1]) >= int.Parse(GameRun.Shown(o, num, 0).Split('"')[1]) + 5, o);
        Save(run, 5, 0);
        o = run.Play("frames 300\nshow " + Btns + "/BookAddCustomBuffBtn\nframes 2300\nshow " + Btns + "/BookAddCustomBuffBtn\nframes 1500\nshow " + Btns + "/BookAddCustomBuffBtn");
        // Index 0 is at 300 frames; index 1 is at 2600, when the offer is open.
        Assert.Contains("active=False", GameRun.Shown(o, Btns + "/BookAddCustomBuffBtn", 0)); // nothing offered yet
        Assert.Contains("active=True interactable=True", GameRun.Shown(o, Btns + "/BookAddCustomBuffBtn", 1));
        // The last show, at 4100 frames, finds the offer lapsed.
        Has(o, Btns + "/BookAddCustomBuffBtn", "active=False");

        // Offered on the top map (1) while map 0 is on screen: the HUD still buys map 0's levels,
        // and the offer's end closes map 1's book seat.
        run.Save("CurrentMoney=5000", "MaxUnlockMapId=1", "mapIsUnLock=True,True,False,False,False,False",
            "tableIsUnLock=True,False,False,False,True" + Rep(",False", 19), "currenGuestLevelList=0,2,0,0,0,0");
        // The save above unlocks map 1 and table index 4 with guest level 2, and gives $5000 so
        // the service level can be bought; this path is that map's book seat bubble.
        string map1 = Map.Replace("Item0", "Item1") + "/BookSeat/desk/Bubble";
        o = run.Play("frames 200\ndrag GameController/MapRoot/MapRroup/CyttingMapsScrollGroup 3000\nframes 1520\nshow " + Btns + "/BookAddCustomBuffBtn\n" +
            "click MainTableUI/mainButton/service\nframes 40\nshow MainTableUI/mainButton/service/LV\nframes 2400\nshow " + Btns + "/BookAddCustomBuffBtn\nshow " + map1);
        // Read at 1720 frames, after the drag: the offer is open.
        Assert.Contains("active=True interactable=True", GameRun.Shown(o, Btns + "/BookAddCustomBuffBtn", 0));
        Has(o, "MainTableUI/mainButton/service/LV", "text=\"/4.6s\"");
        Has(o, Btns + "/BookAddCustomBuffBtn", "active=False");
        Has(o, map1, "active=False");
    }

    /// <summary>
    /// No save is written, so the first start is a new player and runs the guide to step 3; the
    /// second start finishes it at 5.
    /// </summary>
    [Fact]
    public void Job15_NewPlayerGuideLeadsThroughEveryBonusAndIgnoresTapsOnTheMask()
    {
        using var run = new GameRun();
        string o = run.Play("frames 1700\nshow MainTableUI/top/money\nclick GuidanceMaskUI\nclick " + Map + "/table/table1/levelUp\nframes 30\nclick UpgradePanelUI/item2/Button\n" +
            "click UpgradePanelUI/Exit\nframes 60\nshow GuidanceMaskUI\nclick " + Map + "/BookSeat\nframes 60\nshow " + Tips + "/ClaimBtn/loading\nclick " + Tips + "/ClaimBtn\npause");
        // After 1700 frames the guide has brought money to $20.0K.
        Has(o, "MainTableUI/top/money", "text=\"$20.0K\"");
        // A tap on the mask itself is answered "nothing", and the mask stays up for the next step.
        Assert.Contains("click GuidanceMaskUI: nothing", o);
        Has(o, "GuidanceMaskUI", "active=True");
        // During the guide the booking video is free.
        Has(o, Tips + "/ClaimBtn/loading", "text=\"Free\"");
        Assert.Equal("3", Saved(run, "IsFinishNewPlayerGuide")); // a second start goes on at the VIP guide
        // The second start resumes at the VIP guide: a free VIP, its payment, then a speed-up.
        o = run.Play("frames 1000\nclick " + Btns + "/VipTipBtn\nframes 60\nclick " + Tips + "/ClaimBtn\nframes 500\nshow VipPricePanel/PriceNumTxt\n" +
            "click VipPricePanel/ClaimBtn\nframes 300\nclick " + Btns + "/AddSpeedBuff\nframes 60\nclick " + Tips + "/ClaimBtn\nframes 120\nshow " + Clock + "/clockTimeNumText\npause");
        Has(o, "VipPricePanel/PriceNumTxt", "text=\"$100.0\"");
        // 120 frames into the 60 s speed-up the countdown reads 0:58.
        Has(o, Clock + "/clockTimeNumText", "active=True text=\"0:58\"");
        Assert.Equal("5", Saved(run, "IsFinishNewPlayerGuide"));
        Assert.Equal("", run.Errors);
    }

    /// <summary>
    /// From guide step 3, refusing both the VIP and the speed-up still saves step 5, without the
    /// payment panel or a countdown.
    /// </summary>
    [Fact]
    public void GuideRefusingTheFreeVipAndSpeedUpStillEndsTheGuide()
    {
        using var run = new GameRun();
        Save(run, 3, 0);
        string o = run.Play("frames 1000\nclick " + Btns + "/VipTipBtn\nframes 60\nclick " + Tips + "/Exit\nframes 600\nshow VipPricePanel\n" +
            "click " + Btns + "/AddSpeedBuff\nframes 30\nclick " + Tips + "/Exit\nframes 120\nshow " + Clock + "\npause");
        Assert.Contains("not found: VipPricePanel", o);
        Has(o, Clock, "active=False");
        Assert.Equal("5", Saved(run, "IsFinishNewPlayerGuide"));
    }
}

/// <summary>
/// Runs in process on shared static game data; the Engine collection keeps it from running in
/// parallel with the other in-process tests.
/// </summary>
[Collection("Engine")]
public class BuffTimeTests
{
    /// <summary>
    /// With 20 s away, an open buff of 50 s drops to 30, and a closed one stays at 50.
    /// </summary>
    [Fact]
    public void ReduceAllBuffTimeTakesTheAwayTimeOffOnlyAnOpenBuff()
    {
        // The buff entry and away time are saved here so the finally block can restore them for
        // later tests.
        BaseBuff kept = GameDataUtils._AllBuffsList["SpeedUp"];
        long keptAway = GameDataUtils.timeD_value;
        try
        {
            GameObject go = new GameObject("MapRoot");
            go.SetActive(false);
            MapRoot root = go.AddComponent<MapRoot>();
            GameDataUtils.timeD_value = 20;
            foreach ((bool open, long left) in new[] { (true, 30L), (false, 50L) })
            {
                BaseBuff buff = kept;
                buff.duration = 50;
                buff.isOpen = open;
                GameDataUtils._AllBuffsList["SpeedUp"] = buff;
                // The result is read back from the table, so the check sees what ReduceAllBuffTime
                // stored there.
                root.ReduceAllBuffTime();
                Assert.Equal(left, GameDataUtils._AllBuffsList["SpeedUp"].duration);
            }
        }
        finally
        {
            GameDataUtils._AllBuffsList["SpeedUp"] = kept;
            GameDataUtils.timeD_value = keptAway;
        }
    }
}
