// The engine's part of the example: loads the scene as the level "Ingame", runs frames at the
// target frame rate and takes input commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// The name passed to LoadLevel is the one registered here, and registration comes first so the
    /// load can find Scene.Build by that name.
    /// </summary>
    public static void Start()
    {
        Engine.RegisterLevel("Ingame", Scene.Build);
        Application.LoadLevel("Ingame");
    }

    /// <summary>
    /// Each line from standard input goes to Do until input ends or the application is quitting.
    /// Frames run only inside commands, so game time moves only through wait, click, drag, key and
    /// touch.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>
    /// Seconds per frame: 60 gives about 0.0167, and an unset or non-positive target rate falls
    /// back to 30, giving about 0.0333.
    /// </summary>
    private static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

    private static void Frame()
    {
        if (!Application.isQuitting) Engine.RunFrame(FrameTime);
    }

    /// <summary>A root object's name, then the path below it.</summary>
    public static GameObject Find(string path)
    {
        // Only root transforms are searched. A path equal to a root's name returns that root.
        // Otherwise the part after "name/" is looked up under that root, so "game/scene/logo"
        // matches the root "game" and searches "scene/logo". Roots that share a name are tried in
        // turn, and a path that none resolves throws.
        foreach (var t in Engine.All<Transform>().Where(t => t.parent == null)) {
            if (path == t.gameObject.name) return t.gameObject;
            if (path.StartsWith(t.gameObject.name + "/")) {
                var found = t.Find(path.Substring(t.gameObject.name.Length + 1));
                if (found != null) return found.gameObject;
            }
        }
        throw new ArgumentException("no object at " + path);
    }

    /// <summary>
    /// The invariant culture keeps "0.5" a half whatever the machine's locale.
    /// </summary>
    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Do(string line)
    {
        Console.WriteLine("> " + line);
        // Words are split on single spaces with empty entries dropped, so doubled spaces are
        // harmless and a blank line does nothing.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Commands that take no coordinates act at the screen's centre.
        float midX = Screen.width / 2f, midY = Screen.height / 2f;
        switch (words[0]) {
            case "wait":
                // The small margin absorbs float rounding in the summed frame times, so "wait 1"
                // at 30 frames a second runs 30 frames, not 31.
                for (float t = 0; t < F(words[1]) - 0.0001f; t += FrameTime) Frame();
                break;
            case "click":
                // Coordinates are used only when both X and Y are given; with a single number the
                // centre is used.
                float x = words.Length > 2 ? F(words[1]) : midX, y = words.Length > 2 ? F(words[2]) : midY;
                // Down and up are sent in separate frames, so the press and the release are each
                // seen in their own frame.
                Engine.Mouse(x, y, true, false);
                Frame();
                Engine.Mouse(x, y, false, true);
                Frame();
                break;
            case "drag":
                Engine.Mouse(F(words[1]), midY, true, false);
                Frame();
                Engine.Mouse(F(words[2]), midY, false, true);
                Frame();
                break;
            case "key":
                // Key names are parsed by their KeyCode enum name. The release follows one frame
                // with no frame after it, so it is seen by the next command that runs frames.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Engine.KeyDown(key);
                Frame();
                Engine.KeyUp(key);
                break;
            case "touch":
                Engine.Mouse(midX, midY, true, false);
                // The remaining words are joined so that object names containing spaces still
                // resolve. The frames run even when the press does not land.
                if (!Selectable.Press(Find(string.Join(" ", words.Skip(1))), new Vector2(midX, midY))) Console.WriteLine("(the press does not land)");
                Frame();
                Engine.Mouse(midX, midY, false, true);
                Frame();
                break;
            case "call":
                // The first word with a '.' is taken as Component.Method, the words between it and
                // the command form the path, and one word after it, if present, is the argument.
                // For example, "call game/a b Foo.Bar 2" finds "game/a b" and calls Foo.Bar with
                // "2"; a path containing '.' would split at that word.
                int at = Array.FindIndex(words, w => w.Contains('.'));
                Call(Find(string.Join(" ", words.Skip(1).Take(at - 1))), words[at], words.Length > at + 1 ? words[at + 1] : null);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: wait SECONDS | click [X Y] | drag X1 X2 | key NAME | touch PATH | call PATH Component.Method [ARG] | show");
                break;
        }
    }

    /// <summary>What a button's onClick does: a public method with no argument or one.</summary>
    private static void Call(GameObject target, string componentMethod, string arg)
    {
        var parts = componentMethod.Split('.');
        // "GameObject" targets the object itself; any other name picks the first component whose
        // type has that simple name.
        object component = parts[0] == "GameObject" ? target : target.GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
        // The method must be public and take no parameter, or exactly one when an argument is
        // given; First throws when none matches.
        var method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        object[] args = null;
        if (arg != null) {
            var type = method.GetParameters()[0].ParameterType;
            // A Sprite parameter is loaded from Resources by the argument as a path, and any other
            // type is converted from the text with the invariant culture, so "1.5" becomes a
            // float.
            args = new[] { type == typeof(Sprite) ? Resources.Load<Sprite>(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
        }
        var result = method.Invoke(component, args);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    private static void Show()
    {
        // Prints a snapshot of the game's state, reading Heart's non-public "heart" field by
        // reflection next to the slider that shows it. Find throws if any of the seven screens is
        // missing.
        var game = Singleton<GameController>.Instance;
        var slider = Singleton<Heart>.Instance.heartSlider;
        var screens = new[] { "logo", "title", "select", "Ingame", "result", "ending", "album" }.Where(s => Find("game/scene/" + s).activeSelf);
        Console.WriteLine("state: " + Singleton<StateController>.Instance.GetState() + "  screens: " + string.Join(",", screens));
        var heart = (float)typeof(Heart).GetField("heart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Singleton<Heart>.Instance);
        Console.WriteLine("heart: " + heart.ToString("0.0", CultureInfo.InvariantCulture) + " (slider " + slider.value.ToString("0.0", CultureInfo.InvariantCulture) + "/" + slider.maxValue + ")  combo: " + game.combo + "  touches: " + game.touchCount + "  rank: " + game.GetRank());
        Console.WriteLine("chat: " + string.Concat(Singleton<EventChat>.Instance.chatText.Select(t => t.text)));
        Console.WriteLine("ending: " + game.endingText.TextBox.text);
        Console.WriteLine("ads: banner " + game.nendAdBanner.IsShown + ", icons " + game.nendAdIconLeft.IsShown + "/" + game.nendAdIconRight.IsShown + "/" + game.nendAdIconResult.IsShown
            + ", wall " + game.adScreen.transform.Find("wall").gameObject.activeSelf + ", news " + game.adScreen.transform.Find("news").gameObject.activeSelf);
    }
}
