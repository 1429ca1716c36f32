// Stand-in for the Bugly crash reporter (BuglyAgent, LogSeverity). Nothing is uploaded from this machine:
// the agent keeps its settings, and once its exception handler is on, it writes each unhandled exception to
// the error stream; logs given to it go there too (all in debug mode, otherwise warnings and worse).
using System;

public enum LogSeverity
{
    LogInfo = 0,
    LogWarning = 1,
}

public static class BuglyAgent
{
    static bool _debugMode;
    static bool _handlerEnabled;
    static string _appId;
    static string _channel;
    static string _version;

    public static void ConfigDebugMode(bool enable)
    {
        _debugMode = enable;
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        _channel = channel;
        _version = version;
    }

    public static void InitWithAppId(string appId)
    {
        _appId = appId;
    }

    public static void EnableExceptionHandler()
    {
        if (_handlerEnabled) return;
        _handlerEnabled = true;
        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            Console.Error.WriteLine("[Bugly " + _appId + "] crash (channel " + _channel + ", version " + _version + "): " + e.ExceptionObject);
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        if (!_debugMode && level < LogSeverity.LogWarning) return;
        Console.Error.WriteLine("[Bugly] " + level + ": " + message);
    }
}
