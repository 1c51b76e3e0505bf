using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using Hellmade.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using G = GameDataUtils;

/// <summary>Jobs 3, 11, 14 and 18 in the running game, from a saved game with the guide done.</summary>
public class ShopTests
{
    const string Map0 = "GameController/MapRoot/MapRroup/CyttingMapsScrollGroup/Viewport/Content/MapGroupItem0";

    /// <summary>
    /// Returns the text between the first pair of quotes in a show line.
    /// </summary>
    static string Text(string shown) => shown.Split('"')[1];

    static double Num(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only plain amounts such as "$80.0" parse; a unit suffix such as K would throw.
    /// </summary>
    static double Money(string shown) => Num(Text(shown).Trim().TrimStart('$'));

    [Fact]
    public void Job3_ACutPaysBarberValueTimesStyleTimesProfitThenTheSeatIsFreeAgain()
    {
        using var run = new GameRun();
        // Barber level 2 (value 20) × (style level 1 + 1) × profit level 1 (multiplier 2) = 80 a cut.
        run.Save("BarberLevel=" + GameRun.List("2", "0", 24), "hairStyleLevel=" + GameRun.List("1", "0", 24), "currenMoneyLevelList=1,0,0,0,0,0");
        string t1 = Map0 + "/table/table1/tableRoot/", t2 = Map0 + "/table/table2/tableRoot/";
        string look = $"\nshow {t1}Barber1/priceTex\nshow MainTableUI/top/money\nshow {t1}Customer1/Client_01(Clone)";
        // 900 frames is 15 s; the further 2100 frames bring the total to 50 s.
        string o = run.Play("frames 900" + look + "\nshow MainTableUI/top/experenceBar\nframes 2100" + look
            + $"\nshow {t1}Customer2/Client_01(Clone)\nshow {t2}Barber1/priceTex\nshow {t2}Barber1/RoationPoint/bar/patientBar\nshow {t2}Customer1/Client_01(Clone)");
        string Shown(string path, int nth = -1) => Text(GameRun.Shown(o, path, nth)).Trim();
        Assert.Equal(("+80", "$80.0"), (Shown(t1 + "Barber1/priceTex", 0), Shown("MainTableUI/top/money", 0)));
        // One cut fills the experience bar to 0.8.
        Assert.Contains("value=0.8 ", GameRun.Shown(o, "MainTableUI/top/experenceBar"));
        // One open seat, and still more cuts: the customer left and the seat was taken again.
        Assert.True(Money(GameRun.Shown(o, "MainTableUI/top/money")) >= 160, Shown("MainTableUI/top/money"));
        Assert.Equal("+80", Shown(t1 + "Barber1/priceTex"));
        Assert.Contains(o.Split('\n'), l => l.StartsWith(t1 + "Customer1/Client_01(Clone): "));
        // The locked seat and the locked table took no customer and paid nothing.
        Assert.Contains("not found: " + t1 + "Customer2/Client_01(Clone)", o);
        Assert.Contains("not found: " + t2 + "Customer1/Client_01(Clone)", o);
        // The locked table's price label stays empty and its patience bar stays at 0.
        Assert.Equal("", Shown(t2 + "Barber1/priceTex"));
        Assert.Contains("fill=0 ", GameRun.Shown(o, t2 + "Barber1/RoationPoint/bar/patientBar"));
    }

    [Fact]
    public void Job11_TappingATableMakesItsBarberCutFaster()
    {
        using var run = new GameRun();
        run.Save("seatLevel=" + GameRun.List("3", "0", 24), "currenGuestLevelList=9,0,0,0,0,0");
        // Each run plays 300 frames, then 150 steps of 20 frames, for 3300 frames (55 s), tapping
        // at every step when asked.
        double Earned(string every20) => Money(GameRun.Shown(run.Play("frames 300" + string.Concat(Enumerable.Repeat("\nframes 20" + every20, 150))
            + "\nshow MainTableUI/top/money"), "MainTableUI/top/money"));
        double slow = Earned(""), fast = Earned("\nclick " + Map0 + "/table/table1/ClickAddSpeed");
        Assert.True(fast > slow, fast + " tapped, " + slow + " untapped");
    }

    [Fact]
    public void Job14_PassersByCrossBothWaysFewerAsTheGuestLevelRisesAndWalkInsBook()
    {
        using var run = new GameRun();
        string walker = Map0 + "/StreetRoot/StreetPeopleRoot/StreetPeople(Clone)", book = Map0 + "/BookSeat/bookNumBg/bookNum";
        // The walker is sampled 220 times, every 10 frames, and the booking count is read at the
        // end.
        string play = "frames 200" + string.Concat(Enumerable.Repeat("\nframes 10\nshow " + walker, 220)) + "\nshow " + book;
        (bool right, bool left, bool inShop, int booked) Watch(int guest)
        {
            run.Save("currenGuestLevelList=" + guest + ",0,0,0,0,0");
            string o = run.Play(play);
            // The oldest walker on the street, every 10 frames (null while there is none).
            var seen = o.Split('\n').Where(l => l.Contains(walker)).Select(l => Regex.Match(l, @"pos=\(([^,]+), ([^)]+)\)"))
                .Select(m => m.Success ? ((double x, double y)?)(Num(m.Groups[1].Value), Num(m.Groups[2].Value)) : null).ToList();
            bool right = false, left = false;
            for (int i = 1; i < seen.Count; i++)
            {
                // A jump of more than 100 means a different walker became the oldest, so that pair
                // is skipped.
                if (seen[i] is not (double x, double y) now || seen[i - 1] is not (double x0, double y0) || Math.Abs(x - x0) > 100 || Math.Abs(y - y0) > 100)
                    continue;
                // On the street, away from the shop door and walking away from it: only passers-by do that.
                right |= y > -200 && x > 200 && x > x0;
                left |= y > -200 && x < -200 && x < x0;
            }
            // y below -600 counts as inside the shop.
            return (right, left, seen.Any(p => p?.y < -600), int.Parse(Text(GameRun.Shown(o, book))));
        }
        var low = Watch(0);
        Assert.True(low.right && low.left && low.inShop && low.booked > 0, low.ToString());
        // Guest level 9: no passers-by; walk-ins only, more than the 9 bodies that could be out at once.
        var high = Watch(9);
        Assert.True(!high.right && !high.left && high.inShop && high.booked >= 10, high.ToString());
    }

    [Fact]
    public void Job18_TheThreeTracksFollowEachOtherByClipLength()
    {
        using var run = new GameRun();
        run.Save();
        string mark = "\nshow MainTableUI/top/level";
        // After the first 2500 frames, each 1800-frame (30 s) gap is expected to start all three
        // tracks in order.
        string o = run.Play("frames 2500" + mark + "\nframes 1800" + mark + "\nframes 1800" + mark + "\nframes 1800" + mark);
        // The level marks split the log into windows; window 0 holds the music started before the
        // first mark.
        List<string> tracks = Regex.Split(o, "MainTableUI/top/level: ")
            .Select(part => string.Join(" ", Regex.Matches(part, @"EazySoundManager: music (\w+)").Select(m => m.Groups[1].Value))).ToList();
        Assert.Equal("Bgm02 Bgm03", tracks[0]); // the first track plays once and is timed by its own length
        Assert.Equal(new[] { "Bgm01", "Bgm02", "Bgm03" }, tracks.Skip(1).Take(3));
    }
}

/// <summary>Job 25 and the rules under jobs 3, 11, 14, 18 and 25, in process on the game's classes.</summary>
[Collection("Engine")]
public class ShopRuleTests
{
    static GameController Controller()
    {
        GameObject go = new GameObject("g2.gc");
        // The object is made inactive before the component is added, so Unity does not wake the
        // controller.
        go.SetActive(false);
        return go.AddComponent<GameController>();
    }

    static Text Label() => new GameObject("g2.label").AddComponent<Text>();

    static string Logged(Action action)
    {
        TextWriter old = Console.Error;
        StringWriter err = new StringWriter();
        Console.SetError(err);
        // The error writer is put back even when the action throws.
        try { action(); } finally { Console.SetError(old); }
        return err.ToString();
    }

    [Fact]
    public void Job25_HelpersCountUpAnimateAndBindEvents()
    {
        GameController gc = Controller();
        Text label = Label();
        gc.GatherNumAnimation(new BigInteger(12500), label);
        EngineHost.RunFrames(20);
        float partway = float.Parse(label.text.Trim('$', 'K'), CultureInfo.InvariantCulture);
        // After 20 frames the label is partway up, still in K.
        Assert.True(label.text.EndsWith("K") && partway > 0 && partway < 12.5f, label.text);
        EngineHost.RunFrames(40);
        Assert.Equal("$12.5K", label.text);

        Animation anim = new GameObject("g2.anim").AddComponent<Animation>();
        AnimationState clip = anim["open"];
        clip.length = 0.5f;
        string calls = "";
        gc.PlayForwardAnimation(anim, "open", () => calls += "forward ");
        // Playing forward starts at time 0 and calls back at once.
        Assert.Equal((1f, 0f, "forward "), (clip.speed, clip.time, calls));
        gc.PlayBackwardAnimation(anim, "open", () => calls += "back ");
        // Playing backward starts at the clip's end (0.5 s) and calls back only after it has
        // played.
        Assert.Equal((-1f, 0.5f), (clip.speed, clip.time));
        gc.mLogicScheduler.OnLoginLoop(29);
        Assert.Equal("forward ", calls);
        gc.mLogicScheduler.OnLoginLoop(30);
        // With no animation, the callback runs at once.
        gc.PlayForwardAnimation(null, "open", () => calls += "none");
        Assert.Equal("forward back none", calls);

        EventTrigger trigger = new GameObject("g2.trigger").AddComponent<EventTrigger>();
        int downs = 0;
        gc.AddEventTrigger(trigger.transform, EventTriggerType.PointerDown, data => downs++);
        EngineHost.Click(trigger.gameObject);
        Assert.Equal(1, downs);
    }

    [Fact]
    public void NumToHMSFormsAsTheirCommentsSay()
    {
        GameController gc = Controller();
        // The int form wraps at a day: 90000 s is 25 h and shows as 01; the float and double forms
        // keep 25.
        Assert.Equal("01:00:00", gc.NumToHMS(90000));
        Assert.Equal("25:00:00", gc.NumToHMS(90000f));
        Assert.Equal("25:00:00", gc.NumToHMS(90000d));
        Assert.Equal("00:01:05", gc.NumToHMS(65));
        Assert.Equal("01:", gc.NumToHMS_NotZore(3600));
        // Leading zero hours are dropped: 65 s shows as 01:05.
        Assert.Equal("01:05", gc.NumToHMS_NotZore(65));
        Assert.Equal("01:01:01", gc.NumToHMS_NotZore(90061));
    }

    [Theory]
    [InlineData("0", "0", "", "")]
    [InlineData("500", "500 ", "$500.0", "$500.0")]
    [InlineData("12500", "12.5K", "$12.5K", "$12.5K")]
    [InlineData("1299999", "1.2M", "$1.2M", "$1.2M")]
    [InlineData("3250000000000000000", "3.2AB", "$3.2AB", "$3.2AB")]
    public void UnitStringsAndTheCountUpLabelsAgree(string money, string unit, string countFromNothing, string countFromBefore)
    {
        BigInteger value = BigInteger.Parse(money);
        Assert.Equal(unit, G.getUnitOnePointString(value));
        GameController gc = Controller();
        Text one = Label(), fromZero = Label(), fromSome = Label();
        gc.GatherNumAnimation(value, one);
        gc.GatherNumAnimation(0, value, fromZero);
        // The count starts just above half the value.
        gc.GatherNumAnimation(value / 2 + 1, value, fromSome);
        EngineHost.RunFrames(60);
        Assert.Equal(countFromNothing, one.text);
        Assert.Equal(countFromNothing, fromZero.text.TrimEnd());
        Assert.Equal(countFromBefore, fromSome.text.TrimEnd());
    }

    [Fact]
    public void CutPriceIsBarberTimesStyleTimesProfitAndLockedTablesAndMapsPayNothing()
    {
        GameController gc = Controller();
        BigInteger Pay(int table, int map) => gc.FinishCuntGetExpAndGold(table, map);
        bool[] maps = (bool[])G.mapIsUnLock.Clone(), tables = (bool[])G.tableIsUnLock.Clone();
        int[] barbers = (int[])G.BarberLevel.Clone(), styles = (int[])G.hairStyleLevel.Clone(), profits = (int[])G.currenMoneyLevelList.Clone();
        MapBtnLevelUpInfo map1Level0 = G._mapbtnLevelUpInfoList[1][0];
        try
        {
            (G.BarberLevel[0], G.hairStyleLevel[0], G.currenMoneyLevelList[0]) = (2, 1, 1);
            BigInteger profit = G._mapbtnLevelUpInfoList[0][1].money;
            // Barber level 2's value × (style 1 + 1) × map 0's profit-level-1 money.
            Assert.Equal(G.barberLevelInfoList[0][0][2].value * 2 * profit, Pay(0, 0));
            G.BarberLevel[1] = G.hairStyleLevel[1] = 0;
            G.tableIsUnLock[1] = false;
            Assert.Equal(BigInteger.Zero, Pay(1, 0));
            G.tableIsUnLock[1] = true;
            // Style level 0 multiplies by 1.
            Assert.Equal(G.barberLevelInfoList[0][1][0].value * profit, Pay(1, 0));

            G.mapIsUnLock[1] = false;
            // Each map has four tables, so map 1's tables start at index 4.
            G.tableIsUnLock[4] = G.tableIsUnLock[5] = true;
            Assert.Equal((BigInteger.Zero, BigInteger.Zero), (Pay(0, 1), Pay(1, 1)));
            // Map 1 open, its second table (index 5) locked while map 0's second table (index 1) is open.
            G.mapIsUnLock[1] = true;
            G.tableIsUnLock[5] = false;
            Assert.Equal(BigInteger.Zero, Pay(1, 1));
            G.tableIsUnLock[5] = true;
            (G.BarberLevel[5], G.hairStyleLevel[5], G.currenMoneyLevelList[1]) = (0, 1, 0);
            MapBtnLevelUpInfo free = map1Level0;
            free.money = 0;
            G._mapbtnLevelUpInfoList[1][0] = free;
            // A multiplier of 0 or less counts as 1.
            Assert.Equal(G.barberLevelInfoList[1][1][0].value * 2, Pay(1, 1));
        }
        finally
        {
            (G.mapIsUnLock, G.tableIsUnLock, G.BarberLevel, G.hairStyleLevel, G.currenMoneyLevelList) = (maps, tables, barbers, styles, profits);
            G._mapbtnLevelUpInfoList[1][0] = map1Level0;
        }
    }

    [Fact]
    public void TapIsIgnoredWhileTheSpeedUpBonusRuns()
    {
        GameController._instance = Controller();
        new CommonFlowEventMonitor();
        GameObject go = new GameObject("Barber1");
        go.transform.SetParent(new GameObject("g2.tableRoot").transform);
        BarberBase barber = go.AddComponent<BarberBase>();
        barber.enabled = false;
        Transform body = go.transform.Find("RoationPoint/barber_01");
        BaseBuff speedUp = G._AllBuffsList["SpeedUp"], open = speedUp;
        open.isOpen = true;
        try
        {
            // The tap would swell the barber to 130 in 0.2 s.
            G._AllBuffsList["SpeedUp"] = open;
            barber.AddSpeed();
            EngineHost.RunFrames(15);
            // While the bonus runs, the tap leaves the barber at scale 1.
            Assert.Equal(1f, body.localScale.x);
            G._AllBuffsList["SpeedUp"] = speedUp;
            barber.AddSpeed();
            EngineHost.RunFrames(15);
            // 15 frames is 0.25 s, past the 0.2 s swell.
            Assert.Equal(130f, body.localScale.x, 3);
        }
        finally
        {
            G._AllBuffsList["SpeedUp"] = speedUp;
        }
    }

    [Fact]
    public void PoolGivesAndTakesBackBodiesAndARepeatedTypeIdOnlyLogs()
    {
        PoolManager before = PoolManager._ins;
        PoolManager pool = new GameObject("g2.pool").AddComponent<PoolManager>();
        try
        {
            GameObject prefab = new GameObject("g2.walker"), other = new GameObject("g2.other");
            UnityEngine.Vector3 parked = new UnityEngine.Vector3(-5000, 0, 0);
            // Two bodies are made up front and parked at (-5000, 0, 0).
            pool.CreateNewTypePool("g2.walkers", prefab, 2, parked);
            Assert.Contains("g2.walkers", Logged(() => pool.CreateNewTypePool("g2.walkers", other, 5, UnityEngine.Vector3.zero)));
            DispatchQueue<DataNode> queue = pool.MDipachDir["g2.walkers"];
            // The repeated id only logs; the first pool and its two bodies stay.
            Assert.Equal(2, queue._tempOverallEntitys.Count);

            // The third take exceeds the two made up front, so a new clone is made.
            DataNode[] out3 = Enumerable.Range(0, 3).Select(i => pool.DequeueInProducts("g2.walkers")).ToArray();
            Assert.Equal(3, out3.Select(n => n._objTran).Distinct().Count());
            Assert.All(out3, n => Assert.Equal("g2.walker(Clone)", n._objTran.name));
            Assert.Equal((0, 3), (queue._tempOverallEntitys.Count, queue._currentEntitysInWorld.Count));

            out3[0]._objTran.SetParent(prefab.transform);
            out3[0]._objTran.localPosition = UnityEngine.Vector3.one;
            pool.EnQueueProductToPool("g2.walkers", out3[0]);
            // A returned body is put back under the pool and parked, wherever it was moved.
            Assert.Same(pool.transform, out3[0]._objTran.parent);
            Assert.Equal(parked, out3[0]._objTran.localPosition);
            Assert.Equal((1, 2), (queue._tempOverallEntitys.Count, queue._currentEntitysInWorld.Count));
            // The body returned last is handed out next.
            Assert.Same(out3[0]._objTran, pool.DequeueInProducts("g2.walkers")._objTran);

            out3[2]._objTran.SetParent(null); // moved to the scene root while out
            pool.EnQueueProductToPool("g2.walkers", out3[2]);
            Assert.Same(pool.transform, out3[2]._objTran.parent);

            // An unknown id gives a node with no body, and returning to it must not throw.
            Assert.Null(pool.DequeueInProducts("g2.none")._objTran);
            pool.EnQueueProductToPool("g2.none", out3[1]);
        }
        finally
        {
            PoolManager._ins = before;
        }
    }

    [Fact]
    public void VolumesGoToTheSoundManagerAndPrefsAndAnUnknownSoundOnlyLogs()
    {
        // Each setter writes both the sound manager and the saved prefs.
        MSoundManager.GlobalVolumeChanged(0.5f);
        MSoundManager.SwitchBGM(0.25f);
        MSoundManager.SwitchSound(0.75f);
        Assert.Equal(new[] { 0.5f, 0.25f, 0.75f, 0.5f, 0.25f, 0.75f }, new[] { EazySoundManager.GlobalVolume, EazySoundManager.GlobalMusicVolume,
            EazySoundManager.GlobalSoundsVolume, PlayerPrefs.GetFloat("GlobalVolume"), PlayerPrefs.GetFloat("GlobalBGM"), PlayerPrefs.GetFloat("GlobalSound") });
        // Reports false while any volume is below full.
        Assert.False(MSoundManager.isAllVolumeOn());
        MSoundManager.OpenAllSound();
        Assert.True(MSoundManager.isAllVolumeOn());
        Assert.Contains("g2.no_such_sound", Logged(() => MSoundManager.PlaySound("g2.no_such_sound")));
        // The scene that holds the sound manager loaded a second time sets its tracks up again.
        Assert.Equal("", Logged(() => new GameObject("g2.sound").AddComponent<MSoundManager>()));
        Assert.Equal("", Logged(() => new GameObject("g2.sound").AddComponent<MSoundManager>()));
    }
}
