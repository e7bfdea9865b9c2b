// Stand-in for the Bugly crash reporter (BuglyAgent): prints each exception instead of uploading it.
using System;
using UnityEngine;

public static class BuglyAgent
{
    /// <summary>
    /// Reports exceptions that scripts log (Unity logs what a script throws) and unhandled ones.
    /// </summary>
    public static void EnableExceptionHandler()
    {
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                Report(condition);
            }
        };
        AppDomain.CurrentDomain.UnhandledException += (sender, args) => Report(args.ExceptionObject.ToString());
    }

    private static void Report(string exception)
    {
        Console.WriteLine("[Bugly] exception reported: " + exception);
    }
}
