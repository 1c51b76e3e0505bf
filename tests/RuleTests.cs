/*
 * Tests the game's classes in process, inside the Engine collection so that tests sharing static
 * state never run in parallel. They build objects with Make, drive frames and clicks through
 * EngineHost, and read static game data. Covered: the scheduler, event dispatch, the panel stack,
 * rating prompt rules, the mute switch, purchases, text mesh effects, the guide overlay's hit test
 * and small effect components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using Hellmade.Sound;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 19 and 24 and the rules under jobs 16, 17 and the panels, in process on the game's classes.</summary>
[Collection("Engine")]
public class RuleTests
{
    /// <summary>
    /// Creates a named GameObject, parents it when a parent is given (null leaves it at the root),
    /// and returns the added T.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Whether the child at the path is itself set active; it throws if Find finds no such child.
    /// </summary>
    static bool On(Component c, string path) => c.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// The argument counts frames at 60 a second. At 14 nothing is due; at 15, b (0.25 s) runs and
    /// schedules c, which waits for a later call. At 60, a, k2 and c run in the order they were
    /// scheduled, so a comes before k2 although k2 is due sooner. k1 was replaced by k2 under the
    /// same key, and u was unscheduled.
    /// </summary>
    [Fact]
    public void SchedulerReplacesKeyedTasksRunsDueOnesInOrderAndDefersNewOnes()
    {
        var s = new LogicScheduler();
        var log = new List<string>();
        s.Schedule(() => log.Add("a"), 1f);
        s.Schedule(() => log.Add("k1"), 0.5f, "k");
        s.Schedule(() => log.Add("k2"), 0.5f, "k");
        s.Schedule(() => log.Add("u"), 0.1f, "u");
        s.UnSchedule("u");
        s.Schedule(() => { log.Add("b"); s.Schedule(() => log.Add("c"), 0f); }, 0.25f);
        s.OnLoginLoop(14);
        Assert.Empty(log);
        s.OnLoginLoop(15);
        Assert.Equal(new[] { "b" }, log);
        s.OnLoginLoop(60);
        Assert.Equal(new[] { "b", "a", "k2", "c" }, log);
    }

    /// <summary>
    /// Listeners added on the monitor instance are reached by the static dispatch in the order
    /// added, a null payload reaches them as null, and a key with no listeners reaches none.
    /// </summary>
    [Fact]
    public void EventsAddedThroughTheGameMonitorAreReachedByTheStaticDispatch()
    {
        new CommonFlowEventMonitor();
        var got = new List<string>();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("g5.key", (k, o) => got.Add(k + o.MapId));
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("g5.key", (k, o) => got.Add("second"));
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("g5.null", (k, o) => got.Add(o == null ? "null" : "obj"));
        CEventMonitor<CEventObj>.DisPatchEvent("g5.key", new CEventObj { MapId = 3 });
        new CommonFlowEventMonitor().DispatchDBEvent("g5.null", null);
        CEventMonitor<CEventObj>.DisPatchEvent("g5.none", null);
        Assert.Equal(new[] { "g5.key3", "second", "null" }, got);
    }

    /// <summary>
    /// Opening g5A and then g5B hides g5A. Reopening g5A returns the same view, shows it and hides
    /// g5B. One close returns to g5B, and two more stop at the root, which was opened with
    /// Open_NotDisable and true as its last argument.
    /// </summary>
    [Fact]
    public void PanelStackHidesTheViewUnderMovesAReopenedViewUpAndKeepsTheRoot()
    {
        PanelManager pm = PanelManager.instance;
        BaseView Open(string name, OpenPanelType type = OpenPanelType.Open_Mul) => pm.OpenPanel<BaseView>(name, "Prefabs/UI/" + name, type, name == "g5Root");
        (BaseView root, BaseView a, BaseView b) = (Open("g5Root", OpenPanelType.Open_NotDisable), Open("g5A"), Open("g5B"));
        object State() => (root.gameObject.activeSelf, a.gameObject.activeSelf, b.gameObject.activeSelf, WindowSwitch.instance.CurPanel.name);
        Assert.Equal((true, false, true, "g5B"), State());
        Assert.Same(a, Open("g5A"));
        Assert.Equal((true, true, false, "g5A"), State());
        pm.CloseCurrentPanel();
        Assert.Equal((true, false, true, "g5B"), State());
        pm.CloseCurrentPanel();
        pm.CloseCurrentPanel();
        Assert.Equal((true, false, false, "g5Root"), State());
    }

    [Fact]
    public void RatingPromptConditionsStarsAndDismissals()
    {
        Make<SDKSupervisorDemo>("g5.sdk");
        UIGuidedScore Prompt(bool rated, bool showing, int closes)
        {
            // Each prompt gets a new inactive GameController, with the given flags and 45 s of
            // play, so the prompt waits 75 s (4500 frames).
            GameObject go = new GameObject("g5.gc");
            go.SetActive(false);
            GameController gc = GameController._instance = go.AddComponent<GameController>();
            gc.m_Pm = PanelManager.instance;
            (GameDataUtils.isHasGuidedScore, GameDataUtils.isShowGuidedScore, GameDataUtils.isGuidedScoreClose) = (rated, showing, closes);
            gc.CurrentTime = 45; // waits the 75 s left to 120
            BaseView before = WindowSwitch.instance.CurPanel;
            gc.OpenUIGuidedScore();
            // One frame short of 75 s, the current panel must not have changed.
            gc.mLogicScheduler.OnLoginLoop(75 * 60 - 1);
            Assert.Same(before, WindowSwitch.instance.CurPanel);
            gc.mLogicScheduler.OnLoginLoop(75 * 60);
            return WindowSwitch.instance.CurPanel != before ? (UIGuidedScore)WindowSwitch.instance.CurPanel : null;
        }
        void Click(UIGuidedScore ui, string path) => EngineHost.Click(ui.transform.Find(path).gameObject);
        // Already rated, already showing, or closed seven times: no prompt opens.
        Assert.Equal(new UIGuidedScore[3], new[] { Prompt(true, false, 0), Prompt(false, true, 0), Prompt(false, false, 7) });
        // At six closes the prompt still opens; closing it records the seventh close and clears
        // the showing flag.
        UIGuidedScore shown = Prompt(false, false, 6);
        EngineHost.RunFrame();
        Click(shown, "BG/Image001/Button_Close");
        Assert.Equal((7, false, false), (GameDataUtils.isGuidedScoreClose, GameDataUtils.isShowGuidedScore, shown.gameObject.activeSelf));

        // The same view is reused. Five stars (index 4) fill star 0 and show Star4More, and
        // suggesting from there marks it rated and resets the close count to 0.
        Assert.Same(shown, Prompt(false, false, 0));
        Click(shown, "Panel_Scores/StarsList/stars (4)/starB");
        Assert.Equal((true, true, false), (On(shown, "Panel_Scores/StarsList/stars (0)/starF"), On(shown, "Panel_Scores/Star4More"), On(shown, "Panel_Scores/Star4lest")));
        Click(shown, "Panel_Scores/Star4More/Button_Suggest");
        Assert.Equal((true, 0, false), (GameDataUtils.isHasGuidedScore, GameDataUtils.isGuidedScoreClose, shown.gameObject.activeSelf));
        // Reset so that later tests in the collection are not treated as already rated.
        GameDataUtils.isHasGuidedScore = false;
    }

    /// <summary>
    /// Right after the click GlobalVolume is still 1. After 15 frames, when the knob has slid,
    /// every volume and the GlobalSound pref are 0 and the button uses ImageGrey. A second click
    /// restores 1 and UI/Default.
    /// </summary>
    [Fact]
    public void MuteSwitchSilencesEveryVolumeOnceTheKnobHasSlid()
    {
        GameDataUtils.SettingIsMute = false;
        SettingPlanelUI ui = Make<SettingPlanelUI>("g5.settings");
        EngineHost.RunFrame();
        Image img = ui.transform.Find("soundButton/Button/ButtonImg").GetComponent<Image>();
        object State() => (EazySoundManager.GlobalVolume, EazySoundManager.GlobalMusicVolume, EazySoundManager.GlobalSoundsVolume, PlayerPrefs.GetFloat("GlobalSound"), GameDataUtils.SettingIsMute, img.material.shader.name);
        EngineHost.Click(ui.transform.Find("soundButton/Button").gameObject);
        Assert.Equal(1f, EazySoundManager.GlobalVolume);
        EngineHost.RunFrames(15);
        Assert.Equal((0f, 0f, 0f, 0f, true, "Sprites/ImageGrey"), State());
        EngineHost.Click(ui.transform.Find("soundButton/Button").gameObject);
        EngineHost.RunFrames(15);
        Assert.Equal((1f, 1f, 1f, 1f, false, "UI/Default"), State());
    }

    [Fact]
    public void Job19_PurchaseAnswersUnpaidUnlessApprovedAndReadsASubscriptionReceipt()
    {
        // A Purchaser whose object is still inactive answers 0 at once.
        Make<SDKSupervisorDemo>("g5.sdk");
        int answer = -1;
        GameObject early = new GameObject("g5.early");
        early.SetActive(false); // its store is not set up yet
        early.AddComponent<Purchaser>().DoIapPurchase(0, r => answer = r);
        Assert.Equal(0, answer);

        // The receipt is JSON nested three deep: the outer Payload string holds an object whose
        // json string is the order, and the order's developerPayload is itself a JSON string.
        string payload = JsonSerializer.Serialize(new { developerPayload = "key", is_free_trial = true, has_introductory_price_trial = false, is_updated = true });
        string json = JsonSerializer.Serialize(new { orderId = "GPA.1", packageName = "pkg", productId = "cr.spin", purchaseTime = 1700000000123L, autoRenewing = true, developerPayload = payload });
        BillingStandIn.GiveReceipt("cr.spin", JsonSerializer.Serialize(new { Payload = JsonSerializer.Serialize(new { json }) }), true);
        TextWriter console = Console.Out;
        var output = new StringWriter();
        try
        {
            Purchaser p = Make<Purchaser>("g5.purchaser");
            (ReceiptInfor r, DeveloperPayload d) = (p.receiptInfor, p.receiptInfor.developerPayload);
            // A new Purchaser reads the receipt given for cr.spin into receiptInfor and parses its
            // developer payload; DayPrices holds 7 entries.
            Assert.Equal((7, "GPA.1", "pkg", "cr.spin", 1700000000123L, true), (p.DayPrices.Count, r.orderId, r.packageName, r.productId, r.purchaseTime, r.autoRenewing));
            Assert.Equal(("key", true, false, true), (d.developerPayloadKey, d.is_free_trial, d.has_introductory_price_trial, d.is_updated));
            Console.SetOut(output);
            p.DoIapPurchase(1, x => answer = x);
            // Without approval the purchase answers 0 and prints no line containing "Pay".
            Assert.Equal((0, false), (answer, output.ToString().Contains("Pay")));
            BillingStandIn.ApproveNextPurchase = true;
            p.DoIapPurchase(1, x => answer = x);
            // With approval it answers 1 and prints the pay line with the 49.99 price.
            Assert.Equal((1, true), (answer, output.ToString().Contains("Umeng: Pay 49.99 22 1")));
        }
        finally
        {
            // Restores the console and takes the receipt away, so later Purchasers start without
            // it.
            Console.SetOut(console);
            BillingStandIn.GiveReceipt("cr.spin", null);
        }
    }

    // n vertices at (i, 0) with uv1 (1, 1) on "Fancy Text", through the effect (which clears the shadows' uv1).
    static IEnumerable<(Vector3, int, float)> Mesh(BaseMeshEffect effect, int n)
    {
        // Returns each vertex's position, its alpha as 0 to 255, and uv1.x after the effect has
        // run.
        var vh = new VertexHelper();
        var verts = Enumerable.Range(0, n).Select(i => new UIVertex { position = new Vector3(i, 0, 0), color = Color.white, uv1 = Vector2.one }).ToList();
        vh.AddUIVertexTriangleStream(verts);
        effect.GetComponent<Text>().material = new Material(Shader.Find("Text Effects/Fancy Text"));
        effect.ModifyMesh(vh);
        vh.GetUIVertexStream(verts);
        return verts.Select(v => (v.position, (int)v.color.a, v.uv1.x));
    }

    /// <summary>
    /// The outline puts four copies of the 6 vertices, offset by (±2, ±3), before the originals: 30
    /// in all, alpha 255, with uv1 cleared on the copies. For example, i = 7 is vertex 1 in pass
    /// (2, -3), giving (3, -3, 0).
    /// </summary>
    [Fact]
    public void OutlineAndSoftShadowDrawTheirShadowPassesUnderTheText()
    {
        ToJOutline outline = Make<Text>("g5.outline").gameObject.AddComponent<ToJOutline>();
        outline.effectDistance = new Vector2(2, 3);
        outline.effectColor = Color.black;
        var offsets = new[] { (2, 3), (2, -3), (-2, 3), (-2, -3), (0, 0) };
        Assert.Equal(Enumerable.Range(0, 30).Select(i => (new Vector3(i % 6 + offsets[i / 6].Item1, offsets[i / 6].Item2, 0), 255, i < 24 ? 0f : 1f)), Mesh(outline, 6));

        Text text = Make<Text>("g5.soft");
        text.text = "ab"; // the shadows copy the last 2 characters' 12 vertices
        SoftShadow soft = text.gameObject.AddComponent<SoftShadow>();
        soft.effectColor = new Color(0, 0, 0, 0.8f);
        soft.effectDistance = new Vector2(4, -4);
        var passes = new[] { (4, -4), (3, -5), (3, -4), (3, -3), (4, -5), (4, -3), (5, -5), (5, -4), (5, -3) };
        // The soft shadow draws nine passes over the last 12 vertices (indices 6 to 17): one at
        // (4, -4) and eight one unit around it, all with alpha 51 and uv1 cleared, followed by the
        // 18 originals. For example, i = 13 is vertex 7 in pass (3, -5), giving (10, -5, 0).
        Assert.Equal(Enumerable.Range(0, 108).Select(i => (new Vector3(6 + i % 12 + passes[i / 12].Item1, passes[i / 12].Item2, 0), 51, 0f))
            .Concat(Enumerable.Range(0, 18).Select(i => (new Vector3(i, 0, 0), 255, 1f))), Mesh(soft, 18));
    }

    /// <summary>
    /// With no target, every point is valid for the overlay. With a 40 × 20 target at (100, 50),
    /// the point (115, 55) falls inside and becomes invalid, so the click goes through to the
    /// target. The points (125, 50) and (100, 65) lie just past the half-width of 20 and the
    /// half-height of 10.
    /// </summary>
    [Fact]
    public void GuideOverlayLetsClicksThroughOnlyInsideItsTarget()
    {
        GuidanceEventPenetrate overlay = Make<GuidanceEventPenetrate>("g5.overlay");
        bool[] Valid() => new[] { new Vector2(115, 55), new Vector2(125, 50), new Vector2(100, 65) }.Select(p => overlay.IsRaycastLocationValid(p, null)).ToArray();
        Assert.Equal(new[] { true, true, true }, Valid());
        Image target = Make<Image>("g5.target");
        target.rectTransform.sizeDelta = new Vector2(40, 20);
        target.rectTransform.position = new Vector3(100, 50, 0);
        overlay.SetTargetImage(target);
        Assert.Equal(new[] { false, true, true }, Valid());
    }

    [Fact]
    public void Job24_EffectComponentsGreyColourPlaySortSizeAndCollect()
    {
        // testGrey with ontest on greys the image after one frame; with ontest off, a later frame
        // restores UI/Default, checked at the end.
        Image img = Make<Image>("g5.grey");
        testGrey tg = img.gameObject.AddComponent<testGrey>();
        tg.ontest = true;
        EngineHost.RunFrame();
        string greyed = img.material.shader.name;
        tg.ontest = false;
        mTextOutline mt = Make<Text>("g5.text").gameObject.AddComponent<mTextOutline>();
        // OnTextOutlineGrey switches the text to TextGrey, and ResetTextOutlineMAt returns it to
        // mTextOutline.
        ImageGrey.OnTextOutlineGrey(mt);
        string textGreyed = mt.GetComponent<Text>().material.shader.name;
        mt.ResetTextOutlineMAt();
        Assert.Equal(("Sprites/ImageGrey", "Sprites/TextGrey", "mTextPro/mTextOutline"), (greyed, textGreyed, mt.GetComponent<Text>().material.shader.name));

        // The hair control works on a child named hair. SetUpParticle sets its maximum start
        // colour to the given colour and raises the minimum's red by 60/255, so 0.5 becomes 0.5 +
        // 60/255.
        HairParticleSystemCtrl hair = Make<ParticleSystem>("g5.hair").gameObject.AddComponent<HairParticleSystemCtrl>();
        ParticleSystem strands = hair.transform.Find("hair").GetComponent<ParticleSystem>();
        hair.SetUpParticle(new Color(0.5f, 0, 0, 1));
        Assert.Equal((new Color(0.5f, 0, 0, 1), 0.5f + 60f / 255f), (strands.main.startColor.colorMax, strands.main.startColor.colorMin.r));
        // Once c11 is set, it takes the place of the argument: white goes in, and black comes out
        // as the maximum.
        hair.c11 = Color.black;
        hair.SetUpParticle(Color.white);
        Assert.Equal(Color.black, strands.main.startColor.colorMax);
        hair.PlayEffect();
        ParticleSystem main = Make<ParticleSystem>("g5.single"), child = Make<ParticleSystem>("child", main.gameObject);
        // PlayEffect plays the system and its hair child, and PlayAllEffect plays a system and its
        // child.
        main.gameObject.AddComponent<SingleParticleSysCtrl>().PlayAllEffect();
        Assert.True(hair.GetComponent<ParticleSystem>().isPlaying && strands.isPlaying && main.isPlaying && child.isPlaying);

        TrailSortingOrder trail = Make<TrailSortingOrder>("g5.trail");
        trail.m_TrailRanderer = trail.gameObject.AddComponent<TrailRenderer>();
        trail.m_SortingOrder = 7;
        BoxCollider2D box = Make<BoxCollider2D>("g5.box");
        ((RectTransform)box.transform).sizeDelta = new Vector2(30, 40);
        box.gameObject.AddComponent<SelfAdaption>();
        EngineHost.RunFrame();
        // One frame copies m_SortingOrder to the trail and sizes the box collider to its 30 × 40
        // rect.
        Assert.Equal(("UI/Default", 7, new Vector2(30, 40)), (img.material.shader.name, trail.m_TrailRanderer.sortingOrder, box.size));
        GameObject group = new GameObject("g5.group");
        RectTransform[] rects = { Make<Image>("a", group).rectTransform, Make<Image>("b", group).rectTransform };
        // ObstaclesGroup collects its children's RectTransforms in child order.
        Assert.Equal(rects, group.AddComponent<ObstaclesGroup>().RectObstacles);
    }
}
