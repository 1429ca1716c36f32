using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Game.Tests
{
    /// <summary>
    /// Runs the game as a user runs it: the player program (player/) in its own process, with a save folder of
    /// its own, fed a session of commands. The same save folder is kept between runs of one session object.
    /// </summary>
    public sealed class PlayerSession : IDisposable
    {
        /// <summary>
        /// A fresh folder for each session object, so sessions never share a save.
        /// </summary>
        public readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>The game server the player talks to (GAME_SERVER); null: the player starts its own stand-in.</summary>
        public string server;

        /// <summary>The game's test tools (GAME_TEST_TOOL=1): off unless a test turns them on.</summary>
        public bool testTool;

        /// <summary>The seed of the engine's random numbers (GAME_SEED): fixed, so that a session replays the same (this one
        /// seeds the game's own generator with 20190101, the draws the tests were written against); null: new draws each start.</summary>
        public string seed = "1584977427";

        /// <summary>What the player printed on standard output.</summary>
        public string output { get; private set; }

        /// <summary>The game's errors and exceptions (the error stream).</summary>
        public string errors { get; private set; }

        public string Run(params string[] commands)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            start.Environment["GAME_SAVE"] = saveFolder;
            // Inherited values are removed first, so the test runner's own environment never
            // reaches the player. Each one is set only when this object asks for it.
            start.Environment.Remove("GAME_SERVER");
            if (server != null) start.Environment["GAME_SERVER"] = server;
            start.Environment.Remove("GAME_LOG");
            start.Environment.Remove("GAME_TEST_TOOL");
            if (testTool) start.Environment["GAME_TEST_TOOL"] = "1";
            start.Environment.Remove("GAME_SEED");
            if (seed != null) start.Environment["GAME_SEED"] = seed;
            using (Process process = Process.Start(start))
            {
                // Both streams are read asynchronously before any input is written. Otherwise a
                // full output pipe could block the player while the test waits on it.
                var error = process.StandardError.ReadToEndAsync();
                var standardOutput = process.StandardOutput.ReadToEndAsync();
                foreach (string command in commands) process.StandardInput.WriteLine(command);
                // quit ends the session, and closing input gives EOF in case the player keeps
                // reading.
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                // Five minutes at most. A killed player still closes its streams, so the reads
                // below finish.
                if (!process.WaitForExit(300000)) process.Kill();
                // Each run replaces output and errors, so assertions see only the latest run.
                output = standardOutput.Result;
                errors = error.Result;
            }
            return output;
        }

        /// <summary>The lines of the last `show` printout that hold the text (name, type, text or controller page).</summary>
        public bool Shows(string text) => output.Contains(text);

        /// <summary>The page a controller shows on the first object of the printout whose line starts with name.</summary>
        public string Page(string objectName, string controller)
        {
            // Anchored at a line start after indentation. `.` stops at line ends, so the
            // controller must be on the object's own line.
            Match m = Regex.Match(output, "^ *" + Regex.Escape(objectName) + " \\(.*\\[" + Regex.Escape(controller) + "=([^\\]]*)\\]", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        public void Dispose()
        {
            // A folder never created throws DirectoryNotFoundException, an IOException, and is
            // ignored too.
            try { Directory.Delete(saveFolder, true); } catch (IOException) { }
        }
    }
}
