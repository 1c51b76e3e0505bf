/*
 * Tests the settings panel's sound switch and its Inspector test switch, and the level-5 rating
 * prompt online and offline, by running the game through GameRun. Results come from `show` lines
 * and from the PlayerPrefs JSON file the game writes.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

/// <summary>Jobs 16 (settings) and 17 (rating prompt) through the example.</summary>
public class PanelTests
{
    /// <summary>
    /// Knob of the sound switch: its shown pos is (-34, 0) with sound on and (34, 0) when muted.
    /// </summary>
    const string Knob = "SettingPlanelUI/soundButton/Button/ButtonImg/btnitem";
    /// <summary>
    /// Prefix of the rating panel's star rows and the follow-up panels picked by the rating.
    /// </summary>
    const string Stars = "UIGuidedScore/Panel_Scores/";

    [Fact]
    public void Job16_SettingsSoundSwitchMutesAndHoldsAtTheNextStart()
    {
        using var run = new GameRun();
        // A new player (guide 0): the settings button opens nothing.
        Assert.Contains("not found: SettingPlanelUI\n", run.Play("frames 150\nclick MainTableUI/top/setting\nframes 5\nshow SettingPlanelUI"));
        run.Save("CurrentMoney=100"); // guide done; no exit time, so no away-time panel
        string o = run.Play("frames 150\nclick MainTableUI/top/setting\nframes 5\nshow " + Knob + "\nclick SettingPlanelUI/soundButton/Button\nframes 30\nshow " + Knob +
            "\nclick SettingPlanelUI/Exit\nframes 2\nshow SettingPlanelUI\npause");
        // Index 0 is before the click; index 1 is 30 frames later, after the knob has slid across.
        Assert.EndsWith("pos=(-34, 0)", GameRun.Shown(o, Knob, 0));
        Assert.EndsWith("pos=(34, 0)", GameRun.Shown(o, Knob, 1));
        Assert.StartsWith("SettingPlanelUI: active=False", GameRun.Shown(o, "SettingPlanelUI"));
        string prefs = File.ReadAllText(run.PrefsFile);
        // Muting writes every volume float as 0 and the mute flag as a string; the next start
        // reads them back.
        Assert.Contains("\"GlobalVolume\":0,\"GlobalBGM\":0,\"GlobalSound\":0", prefs);
        Assert.Contains("\"SettingIsMute\":\"True\"", prefs);
        // The second start opens with the knob already on the muted side, and one click brings
        // every volume back to 1.
        o = run.Play("frames 150\nclick MainTableUI/top/setting\nframes 5\nshow " + Knob + "\nclick SettingPlanelUI/soundButton/Button\nframes 30\nshow " + Knob + "\npause");
        Assert.EndsWith("pos=(34, 0)", GameRun.Shown(o, Knob, 0));
        Assert.EndsWith("pos=(-34, 0)", GameRun.Shown(o, Knob, 1));
        Assert.Contains("\"GlobalVolume\":1,\"GlobalBGM\":1,\"GlobalSound\":1", File.ReadAllText(run.PrefsFile));
        Assert.Equal("", run.Errors);
        // With the Inspector test switch on, opening the settings gives the test money and levels.
        using var test = new GameRun("GAME_EDITOR_TEST=1");
        test.Save("CurrentMoney=100");
        test.Play("frames 150\nclick MainTableUI/top/setting\nframes 5\npause");
        // Matched as one JSON fragment, so this also depends on the order of keys in the written
        // file.
        Assert.Contains("\"CurrentMoney\":\"999900\",\"CurrentExperence\":\"0\",\"LevelNum\":\"5\"", File.ReadAllText(test.PrefsFile));
    }

    /// <summary>
    /// Two games run at the same time with the same script: the offline one on a task, the online
    /// one here.
    /// </summary>
    [Fact]
    public void Job17_ReachingLevelFiveOffersTheRatingPromptUnlessOffline()
    {
        // Level 5 is reached (the level button shows): the prompt waits for the 120th second of play.
        string play = "frames 7400\nshow UIGuidedScore";
        using var offline = new GameRun("UNITY_INTERNET_REACHABILITY=NotReachable");
        offline.Save("CurrentMoney=100", "LevelNum=4", "CurrentExperence=8100");
        Task<string> refused = Task.Run(() => offline.Play(play));
        using var run = new GameRun();
        run.Save("CurrentMoney=100", "LevelNum=4", "CurrentExperence=8100");
        string o = run.Play(play + "\nclick " + Stars + "StarsList/stars (2)/starB\nshow " + Stars + "StarsList/stars (2)/starF\nshow " + Stars + "StarsList/stars (3)/starF\nshow " +
            Stars + "Star4lest\nshow " + Stars + "Star4More\nclick " + Stars + "Star4lest/Button_Suggest\nshow UIGuidedScore/Panel_Send\nclick UIGuidedScore/Panel_Send/Button_Send\nframes 1\nshow UIGuidedScore\npause");
        // Checks that the last or nth show of a path begins with the given active state.
        void Is(string path, string active, int nth = -1) => Assert.StartsWith(path + ": active=" + active, GameRun.Shown(o, path, nth));
        Is("UIGuidedScore", "True", 0);
        // Clicking star index 2 fills it and not star 3, and shows the Star4lest branch instead of
        // Star4More.
        Is(Stars + "StarsList/stars (2)/starF", "True");
        Is(Stars + "StarsList/stars (3)/starF", "False");
        Is(Stars + "Star4lest", "True");
        Is(Stars + "Star4More", "False");
        Is("UIGuidedScore/Panel_Send", "True");
        // Sending the suggestion hides the prompt one frame later and saves isHasGuidedScore as
        // True.
        Is("UIGuidedScore", "False");
        Assert.Contains("\"isHasGuidedScore\":\"True\"", File.ReadAllText(run.PrefsFile));
        Assert.Equal("", run.Errors);
        // Waiting on Result ends the offline task; that game never opened the prompt.
        Assert.Contains("not found: UIGuidedScore\n", refused.Result);
    }
}
