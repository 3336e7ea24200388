using System;
using System.IO;
using Xunit;

// Globals, Time, Camera.main, PlayerPrefs and the player loop are shared by the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Log
{
    /// <summary>
    /// What the action wrote to the engine's log (standard error).
    /// </summary>
    public static string Of(Action action)
    {
        TextWriter previous = Console.Error;
        StringWriter writer = new StringWriter();
        Console.SetError(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(previous);
        }
        return writer.ToString();
    }
}
