using System;
using System.IO;
using Xunit;

// The engine and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Capture
{
    // What the game and the stand-ins print while the action runs.
    public static string Output(Action action)
    {
        var writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }
}
