/*
 * Runs the example scene frame by frame while a background thread queues lines from standard
 * input; after each frame it carries out every queued line, until quit or the end of input.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
    /// <summary>Runs frames, and between them the commands typed on standard input.</summary>
    public static void Main()
    {
        var scene = new ExampleScene();
        var lines = new BlockingCollection<string>();
        // A background thread, so a quit that returns from Main does not wait for a blocked read.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!lines.IsCompleted)
        {
            scene.Frame();
            while (lines.TryTake(out string line))
            {
                if (!scene.Command(line, Console.Out)) return;
            }
        }
    }
}
