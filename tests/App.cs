using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the app from a fresh persistent data folder, online against the server stand-in or
/// offline with the proxy at a loopback port nothing listens on, driven by the player's commands.
/// </summary>
public sealed class App : IDisposable
{
    static AppServer server;
    public static AppServer Server => server ??= new AppServer(0);
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));

    public App(bool online = true, string scene = "Startup", string lang = "en_US.UTF-8", bool fresh = true)
    {
        if (fresh)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
            E0_Logic_Main.cUser = null;
            E0_Logic_Main.cCs = null;
            E0_Logic_Main.cEx = null;
        }
        Environment.SetEnvironmentVariable("LANG", lang);
        Input.deviceOrientation = DeviceOrientation.Portrait;
        Online(online);
        Player.Start(scene);
    }

    public static void Online(bool online)
    {
        WebRequest.DefaultWebProxy = new WebProxy(online ? Server.Url : "http://127.0.0.1:" + ClosedPort());
    }

    static int ClosedPort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Runs the commands and returns all they printed.</summary>
    public string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string c in commands) { Player.Execute(c, output); }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public string Show() => Do("show");

    public void Dispose()
    {
    }
}
