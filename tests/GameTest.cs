/*
 * Every test class derives from this base. Its constructor points PlayerPrefs at an emptied temp
 * file, resets the quitting flag and network reachability, starts the host scene and runs 0.2 s so
 * startup scripts have run. Helpers wrap host commands and singleton lookups. ToSelect and
 * StartRound chain the same logo, title, select and dialog calls a player makes. Parallel runs are
 * disabled for the assembly because all tests share one host, the singletons and a single prefs
 * file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's scene on fresh saved progress, as the engine would.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        // The prefs path is set before Host.Start so the scene loads empty progress.
        PlayerPrefs.FilePath = FreshPrefs();
        Application.isQuitting = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Start();
        Do("wait 0.2");
    }

    /// <summary>One prefs file for the tests, emptied for each.</summary>
    public static string FreshPrefs()
    {
        var path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        // File.Delete does not throw when the file is absent, so the first test run works too.
        File.Delete(path);
        return path;
    }

    /// <summary>What the action prints.</summary>
    public static string Captured(System.Action action)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        // Console output is restored in finally, so a failing action can't swallow later output.
        try { action(); } finally { System.Console.SetOut(console); }
        return output.ToString();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
    }

    protected static GameObject Find(string path) { return Host.Find("game/" + path); }
    protected static GameController Game { get { return Singleton<GameController>.Instance; } }
    protected static Data Data { get { return Singleton<Data>.Instance; } }
    protected static StateController.GameState State { get { return Singleton<StateController>.Instance.GetState(); } }
    protected static bool Playing(string state, string path) { return Find(path).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
    /// <summary>
    /// Null when no clip is set, which the game-over tests expect once the music stops.
    /// </summary>
    protected static string Bgm { get { return Host.Find("SoundPlayer").GetComponent<AudioSource>().clip?.name; } }

    protected static void ToSelect(bool tutorialDone = true)
    {
        if (tutorialDone) Data.saveTutorial(Data.TutorialType.tutorial);
        Do("call game/scene/logo CheckEndLogo.ChangeNextScene", "wait 1.5", "call game/scene/title/start CheckEndLogo.ChangeNextScene", "wait 1.5");
    }

    protected static void StartRound(int gameType, bool tutorialDone = true)
    {
        ToSelect(tutorialDone);
        Do("call game/scene/select/charapanel/stage" + gameType + " SelectButton.Select", "call game/scene/selectDialog/start CheckEndLogo.ChangeNextScene",
            "call game/scene/selectDialog GameObject.SetActive false", "call game/scene/select/motoko GameObject.SetActive false", "wait 1.5");
        // With the tutorial unplayed, Escape closes the tutorial page shown at round start.
        if (!tutorialDone) Do("key Escape");
        Do("wait 2");
    }

    /// <summary>Touches the side that succeeds (or fails), lets the event run and closes it.</summary>
    protected static void Touch(bool success, bool close = true)
    {
        // First throws if neither side currently has the requested outcome.
        var side = new[] { "left", "right" }.First(s => Find("scene/Ingame/character/" + s + "/Button").GetComponent<CharacterTouch>().isSuccess == success);
        // The 4 s wait lets the event play out before the optional click closes its chat.
        Do("touch game/scene/Ingame/character/" + side + "/Button", "wait 4");
        if (close) Do("click", "wait 1");
    }
}
