// The start: a short console program that plays Unity's part and no more. It loads scene 0, runs
// frames of 1/60 s and reads commands on standard input, one a line:
//   wait <seconds>   run that many seconds of frames (as fast as they compute)
//   quit             leave
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const float FrameTime = 1f / 60f;

    static int Main(string[] args)
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(Environment.CurrentDirectory, "save");
        Debug.logEnabled = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        EngineLoop.RunFrame(FrameTime);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "wait":
                    float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f;
                    for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) EngineLoop.RunFrame(FrameTime);
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        PlayerPrefs.Save();
        return 0;
    }
}
