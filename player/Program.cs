// The start: a short console program that plays Unity's part and no more. It starts the game server's
// stand-in, loads scene 0 (the boot scene with LoadingController), runs frames of 1/60 s and reads
// commands on standard input, one a line:
//   tap <path>       touch (begin, end, click) the first visible object, searched from the topmost window down,
//                    whose names end with the /-separated path (name[3] is a list's fourth item)
//   wait <seconds>   run that many seconds of frames (game time: they run as fast as they compute)
//   type <path> <text>  type on the keyboard into the text input at path (it takes the focus): its text becomes
//                    <text> (nothing after the path: emptied)
//   show             print the visible UI tree: name, type, text, a loader's <url>, each controller's page (a
//                    list's items outside its scrolled view are not visible)
//   quit             leave
// Scenes are not written: the table below says what each build index holds.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using FairyGUI;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    /// <summary>
    /// One frame of game time. A wait runs the nearest whole number of frames: 1 s is 60, 0.5 s is
    /// 30, and under half a frame runs none.
    /// </summary>
    const float FrameTime = 1f / 60f;

    /// <summary>What each scene holds: its scripts (by class name) and, for the education scene, its FairyGUI panel.</summary>
    static readonly (string name, string[] scripts, string panelPackage, string panelComponent)[] Scenes =
    {
        ("LoadingScene", new[] { "LoadingController" }, null, null),
        ("TransitionScene", new[] { "TransitionController" }, null, null),
        ("EducationScene", new[] { "PretreatEducationController" }, "EducationUI", "EducationAdapterNode"),
    };

    static int Main(string[] args)
    {
        // Set before the first scene loads, so every save lands in this folder.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(Environment.CurrentDirectory, "save");
        Debug.logEnabled = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        // the engine's random numbers: seeded anew at each start, or by GAME_SEED so that a session replays the same
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed, CultureInfo.InvariantCulture));
        // The world's clock runs ahead of the machine's by the game time that `wait` has run: the server stand-in keeps
        // to it, and the save folder keeps how far ahead it is, so that a save never sees time go back after a restart.
        string clockFile = Path.Combine(Application.persistentDataPath, "clock-ahead");
        // Invariant culture, so the number reads the same under any locale; with no file the clock
        // starts level with the machine's.
        double ahead = File.Exists(clockFile) ? double.Parse(File.ReadAllText(clockFile), CultureInfo.InvariantCulture) : 0;
        double waited = 0;
        // The lambda reads waited at each call, so each frame of a wait moves the server's clock
        // too.
        Func<DateTimeOffset> world = () => DateTimeOffset.UtcNow.AddSeconds(ahead + waited);
        GameServer server = null;
        if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
        {
            server = new GameServer(0) { clock = world };
            server.Start();
            // Set before the boot scene loads, so scripts reading GAME_SERVER find this server.
            Environment.SetEnvironmentVariable("GAME_SERVER", server.url);
        }
        bool quit = false;
        // A script's Application.Quit ends the session after the current command, or partway
        // through a wait.
        Application.quitting += () => quit = true;
        SceneManager.sceneBuilder = BuildScene;
        SceneManager.LoadScene(0);
        EngineLoop.RunFrame(FrameTime);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // At most two pieces: the command and the rest. Blank lines and lines starting with #
            // are skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            switch (words[0])
            {
                case "wait":
                    float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f;
                    for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) { EngineLoop.RunFrame(FrameTime); waited += FrameTime; }
                    break;
                case "show":
                    StringBuilder sb = new StringBuilder();
                    Show(GRoot.inst, 0, sb);
                    Console.Write(sb.ToString());
                    break;
                case "tap":
                    GObject target = words.Length > 1 ? Find(words[1]) : null;
                    if (target == null) Console.WriteLine("tap: nothing visible at " + (words.Length > 1 ? words[1] : "(no path)"));
                    else
                    {
                        // as Unity does with an exception in an input handler: log it and go on
                        try
                        {
                            target.onTouchBegin.Call();
                            target.onTouchEnd.Call();
                            target.onClick.Call();
                        }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                    break;
                case "type":
                    // Split once more so the text keeps its spaces: "type a/b hello world" types
                    // "hello world".
                    string[] pathAndText = words.Length > 1 ? words[1].Split(' ', 2) : new string[0];
                    GTextInput input = pathAndText.Length > 0 ? Find(pathAndText[0]) as GTextInput : null;
                    if (input == null) Console.WriteLine("type: no visible text input at " + (pathAndText.Length > 0 ? pathAndText[0] : "(no path)"));
                    else
                    {
                        try
                        {
                            // Focus, text, then the change event, so handlers see the new text as
                            // if typed.
                            input.RequestFocus();
                            input.text = pathAndText.Length > 1 ? pathAndText[1] : string.Empty;
                            input.inputTextField.onChanged.Call();
                        }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        EngineLoop.SendToAll("OnApplicationQuit");
        PlayerPrefs.Save();
        // Stores ahead plus waited: 10 s ahead and 120 s waited store about 130.
        File.WriteAllText(clockFile, (world() - DateTimeOffset.UtcNow).TotalSeconds.ToString(CultureInfo.InvariantCulture));
        server?.Stop();
        return 0;
    }

    /// <summary>
    /// Each script class is looked up in the assembly named "Game"; a missing one throws.
    /// </summary>
    static void BuildScene(int index)
    {
        var scene = Scenes[index];
        GameObject go = new GameObject(scene.name);
        foreach (string script in scene.scripts)
            go.AddComponent(Type.GetType(script + ", Game", true));
        if (scene.panelPackage != null)
        {
            UIPanel panel = new GameObject("UIPanel").AddComponent<UIPanel>();
            panel.packageName = scene.panelPackage;
            panel.componentName = scene.panelComponent;
        }
    }

    static void Show(GObject obj, int depth, StringBuilder sb)
    {
        if (!obj.visible || !InView(obj)) return;
        sb.Append(' ', depth * 2).Append(obj.name).Append(" (").Append(obj.GetType().Name).Append(')');
        if (!string.IsNullOrEmpty(obj.text)) sb.Append(" \"").Append(obj.text.Replace("\n", "\\n")).Append('"');
        if (obj is GLoader loader && !string.IsNullOrEmpty(loader.url)) sb.Append(" <").Append(loader.url).Append('>');
        if (obj is GComponent com)
        {
            foreach (Controller c in com.Controllers) sb.Append(" [").Append(c.name).Append('=').Append(c.selectedPage).Append(']');
            sb.Append('\n');
            for (int i = 0; i < com.numChildren; i++) Show(com.GetChildAt(i), depth + 1, sb);
        }
        else sb.Append('\n');
    }

    /// <summary>Whether a list's item is in the list's view: a list shows only the items its scroll position brings in.</summary>
    static bool InView(GObject obj)
    {
        if (!(obj.parent is GList list) || list.scrollPane == null || list.height <= 0 || obj.height <= 0) return true;
        // With the pivot as anchor, y is the pivot's place: y 100, height 40 and pivotY 0.5 give
        // top 80.
        float top = obj.y - (obj.pivotAsAnchor ? obj.pivotY * obj.height : 0);
        // Overlap with the view from posY to posY + list height: posY 200 and height 300 keep an
        // item at top 480 of height 40, and drop one at top 500.
        return top < list.scrollPane.posY + list.height && top + obj.height > list.scrollPane.posY;
    }

    /// <summary>The first visible object, from the topmost window down, whose names end with the path.</summary>
    static GObject Find(string path)
    {
        string[] parts = path.Split('/');
        // Later children lie on top, so the search starts from the last.
        for (int i = GRoot.inst.numChildren - 1; i >= 0; i--)
        {
            GObject found = Search(GRoot.inst.GetChildAt(i), parts);
            if (found != null) return found;
        }
        return null;
    }

    static GObject Search(GObject obj, string[] parts)
    {
        if (!obj.visible || !InView(obj)) return null;
        if (Matches(obj, parts, parts.Length - 1)) return obj;
        if (obj is GComponent com)
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject found = Search(com.GetChildAt(i), parts);
                if (found != null) return found;
            }
        return null;
    }

    /// <summary>Whether obj answers parts[k] and its parents the parts before it; "name[3]" is the fourth child of "name".</summary>
    static bool Matches(GObject obj, string[] parts, int k)
    {
        // All parts matched; higher ancestors are not checked, so a path need not start at the
        // root.
        if (k < 0) return true;
        if (obj == null) return false;
        string part = parts[k];
        int open = part.IndexOf('[');
        // "name[i]" takes two levels: the item at zero-based index i and its parent named name;
        // the item's own name is not checked.
        if (open > 0 && part.EndsWith("]"))
        {
            GComponent parent = obj.parent;
            int index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
            return parent != null && parent.name == part.Substring(0, open) && parent.GetChildIndex(obj) == index
                && Matches(parent.parent, parts, k - 1);
        }
        return obj.name == part && Matches(obj.parent, parts, k - 1);
    }
}
