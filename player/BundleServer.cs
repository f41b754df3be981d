// Starts the asset-bundle server stand-in (BundleServer/serve.py beside the program) on a free
// loopback port and points the code's bundle host at it through UNITY_HOST_MAP. The server lives
// until this program exits: it is killed then, and it ends by itself when its input closes.
using System;
using System.Diagnostics;
using System.IO;

public static class BundleServer
{
    static Process _server;

    /// <summary>The port the server listens on, 0 before Start.</summary>
    public static int Port { get; private set; }

    public static string HostMap => "bundles.example=127.0.0.1:" + Port;

    /// <summary>Starts the server once, then sets UNITY_HOST_MAP to it; returns its port.</summary>
    public static int Start()
    {
        if (_server == null || _server.HasExited)
        {
            var info = new ProcessStartInfo("python3")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "BundleServer", "serve.py"));
            info.ArgumentList.Add("0");
            Process server = Process.Start(info);
            string line = server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening on ") || !int.TryParse(line.Substring(13), out int port))
            {
                server.Kill();
                throw new InvalidOperationException("the bundle server did not start: " + line);
            }
            _server = server;
            Port = port;
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Stop(server);
        }
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", HostMap);
        return Port;
    }

    static void Stop(Process server)
    {
        try
        {
            if (!server.HasExited) server.Kill();
        }
        catch (InvalidOperationException) { }
    }
}
