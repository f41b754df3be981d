// The start of the app: builds the scenes, opens the first one, then reads one command a line.
using System;

public static class Program
{
    public static void Main()
    {
        var player = new Player(Console.Out);
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_HOST_MAP"))) BundleServer.Start();
        player.Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            player.Do(line);
    }
}
