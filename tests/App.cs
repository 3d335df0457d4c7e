using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the app from a persistent data folder (a fresh one unless named), online against
/// the server stand-in or offline with the proxy at a loopback port nothing listens on, driven by
/// the player's commands as a user would.
/// </summary>
public sealed class App
{
    static AppServer server;
    public static AppServer Server => server ??= new AppServer(0);
    public readonly string Folder;
    public readonly string Email = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
    public const string Password = "secret";

    /// <param name="zone">The device's time zone (TZ); the machine's when null.</param>
    public App(bool online = true, string scene = "Startup", string lang = "en_US.UTF-8", string folder = null, string zone = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
        E0_Logic_Main.cUser = null;
        E0_Logic_Main.cCs = null;
        E0_Logic_Main.cEx = null;
        Input.deviceOrientation = DeviceOrientation.Portrait;
        Online(online);
        Player.Start(scene);
    }

    /// <summary>Online through the server stand-in; offline, or with only the server unreachable.</summary>
    public static void Online(bool online, bool serverUp = true)
    {
        WebRequest.DefaultWebProxy = online && serverUp ? new WebProxy(Server.Url) : new Proxy { online = online };
    }

    class Proxy : IWebProxy
    {
        public bool online;
        readonly Uri closed = new Uri("http://127.0.0.1:" + ClosedPort());
        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) => online && destination.Host == "google.com" ? new Uri(Server.Url) : closed;
        public bool IsBypassed(Uri host) => false;
    }

    public static int ClosedPort()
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

    public string Text(string path) => Player.Resolve(path).GetComponent<Text>()?.text ?? Player.Resolve(path).GetComponent<InputField>().text;

    public bool Active(string path) => Player.Resolve(path)?.activeInHierarchy == true;

    public string SignUp(string email = null)
    {
        return Do("wait 0.1", "set CdeCanvas/Login/ifUser " + (email ?? Email), "set CdeCanvas/Login/ifPass " + Password,
            "click CdeCanvas/Login/addUserButton", "wait 0.02");
    }

    /// <summary>Signs up and opens the first case study's info screen.</summary>
    public void OpenCase()
    {
        SignUp();
        Do("click CdeCanvas/contentPanel/cdePref(Clone)", "wait 0.02");
    }

    public JsonObject ServerUser()
    {
        return Server.Users.Select(u => u.AsObject()).First(u => (string)u["Email"] == Email);
    }

    public JsonArray ServerCases() => ServerUser()["CaseStudies"].AsArray();

    /// <summary>A file in the data folder; a .wav one holds a tiny WAVE header.</summary>
    public string File(string name)
    {
        string path = Path.Combine(Directory.CreateDirectory(Folder).FullName, name);
        System.IO.File.WriteAllText(path, name.EndsWith(".wav") ? "RIFF\0\0\0\0WAVEfmt " : "picture");
        return path;
    }
}
