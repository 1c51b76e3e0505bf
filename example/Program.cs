// The start: the host's part that Unity plays for the game. It builds scene 0 (loading) and, when
// LoadingScene asks for it, scene 1 (the game), then reads typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using AIPathfinding;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Registered before scene 0 is built, so the builder for scene 1 is already known when the
        // loading screen starts and asks for it.
        SceneManager.Register(1, BuildGameScene);
        BuildLoadingScene();
        string line;
        // The loop ends at the end of input, or when Run returns false.
        while ((line = Console.ReadLine()) != null && Run(line.Trim()))
        {
        }
    }

    // Scene 0: the object kept across scenes, and the loading screen with its Inspector fields.
    static void BuildLoadingScene()
    {
        GameObject sdk = new GameObject("SDK");
        // Kept inactive while the components are added, so none of their Awake calls run until all
        // four are attached; SetActive(true) then wakes them together.
        sdk.SetActive(false);
        SDKSupervisorDemo supervisor = sdk.AddComponent<SDKSupervisorDemo>();
        sdk.AddComponent<PoolManager>();
        sdk.AddComponent<MSoundManager>();
        GameAnalytics analytics = sdk.AddComponent<GameAnalytics>();
        sdk.SetActive(true);

        GameObject loading = new GameObject("Loading");
        // Same pattern: the Inspector fields are filled in before activation, so LoadingScene
        // wakes with its slider, supervisor and analytics already set.
        loading.SetActive(false);
        LoadingScene scene = loading.AddComponent<LoadingScene>();
        scene.mySlider = loading.transform.Find("Slider").gameObject.AddComponent<Slider>();
        scene._SDk = supervisor;
        scene._GA = analytics;
        loading.SetActive(true);
    }

    // Scene 1: GameController and its map root; the root wakes once everything is in place.
    static void BuildGameScene()
    {
        GameObject root = new GameObject("GameController");
        root.SetActive(false);
        GameController controller = root.AddComponent<GameController>();
        // True only when the variable is exactly "1"; an unset variable or any other value gives
        // false.
        controller.EditorTest = Environment.GetEnvironmentVariable("GAME_EDITOR_TEST") == "1";
        root.AddComponent<Purchaser>();
        root.AddComponent<AudioSource>();
        root.AddComponent<WebRequestMonitor>();
        Transform mapRoot = root.transform.Find("MapRoot");
        controller.m_MapRoot = mapRoot.gameObject.AddComponent<MapRoot>();
        mapRoot.gameObject.AddComponent<HumanSimulator>();
        // Items 0 to 5 each get the map id equal to the index in their name, e.g. MapGroupItem3
        // gets _mapId 3.
        for (int i = 0; i < 6; i++)
        {
            mapRoot.Find("MapRroup/CyttingMapsScrollGroup/Viewport/Content/MapGroupItem" + i).gameObject.AddComponent<MapGroupItem>()._mapId = i;
        }
        Transform group = mapRoot.Find("MapRroup/CyttingMapsScrollGroup");
        group.gameObject.AddComponent<ScrollRect>().content = group.Find("Viewport/Content") as RectTransform;
        root.SetActive(true);
    }

    static bool Run(string line)
    {
        // At most two parts: the command, and the rest of the line with its spaces kept, e.g.
        // "drag Viewport/Content -120" gives "drag" and "Viewport/Content -120".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "frames":
                EngineHost.RunFrames(int.Parse(arg));
                break;
            case "click":
                // Prints done only when the path resolves and the host reports the click as
                // handled; a missing path first prints its not-found line, then nothing.
                Console.WriteLine("click " + arg + ": " + (Find(arg) is GameObject target && EngineHost.Click(target) ? "done" : "nothing"));
                break;
            case "drag":
                // The last space separates the path from the distance, so a path may contain
                // spaces: "Viewport/My Item -120" drags "Viewport/My Item" by -120.
                int cut = arg.LastIndexOf(' ');
                GameObject view = Find(arg.Substring(0, cut));
                Console.WriteLine("drag: " + (view != null && EngineHost.Drag(view, float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture)) ? "done" : "nothing"));
                break;
            case "show":
                Show(arg);
                break;
            case "pause":
                EngineHost.SendApplicationPause(true);
                break;
            case "resume":
                EngineHost.SendApplicationPause(false);
                // Resume sends both messages, the unpause before the focus; pause sends only the
                // pause.
                EngineHost.SendApplicationFocus(true);
                break;
            case "quit":
                // False stops the loop in Main; every other command, known or unknown, returns
                // true.
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// For an unknown path it prints the path and returns null, so callers only need to test for
    /// null.
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject go = EngineHost.FindByPath(path);
        if (go == null)
        {
            Console.WriteLine("not found: " + path);
        }
        return go;
    }

    // One line: active, then whichever of text, interactable, fillAmount, slider value the object
    // holds, and its anchoredPosition. Looks components up without adding any.
    static void Show(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return;
        }
        string line = path + ": active=" + go.activeInHierarchy;
        if (Own<Text>(go) is Text text) line += " text=\"" + text.text + "\"";
        if (Own<Button>(go) is Button button) line += " interactable=" + button.interactable;
        if (Own<Image>(go) is Image image) line += " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture);
        if (Own<Slider>(go) is Slider slider) line += " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
        Vector2 pos = ((RectTransform)go.transform).anchoredPosition;
        Console.WriteLine(line + " pos=(" + pos.x.ToString(CultureInfo.InvariantCulture) + ", " + pos.y.ToString(CultureInfo.InvariantCulture) + ")");
    }

    static T Own<T>(GameObject go) where T : Component
    {
        // Searches inactive objects too but keeps only components on go itself, so a Text on a
        // child is not reported as the object's own; gives null when go has none.
        return go.GetComponentsInChildren<T>(true).FirstOrDefault(c => c.gameObject == go);
    }
}
