using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The replacement server with the sample catalogue, started once in the test process.</summary>
public static class Catalogue
{
    static ReplacementServer server;
    public static readonly string Url = Start();

    static string Start()
    {
        int port = FreePort();
        server = new ReplacementServer(port);
        return "http://127.0.0.1:" + port + "/";
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>A server of its own on a temporary root with these files; a file with no text is copied
    /// from the sample catalogue.</summary>
    public static ReplacementServer Serve(out string url, params (string path, string text)[] files)
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        foreach (var (path, text) in files)
        {
            string file = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (text == null) File.Copy(Path.Combine(System.AppContext.BaseDirectory, "www", path), file);
            else File.WriteAllText(file, text);
        }
        int port = FreePort();
        url = "http://127.0.0.1:" + port + "/";
        return new ReplacementServer(port, root);
    }

    /// <summary>An address where no server listens.</summary>
    public static string Down => "http://127.0.0.1:" + FreePort() + "/";

    public static void Run(params string[] args) => Program.Run(new[] { "--server", Url }.Concat(args).ToArray());

    public static T Get<T>(string path) where T : class => GameObject.Find(path)?.GetComponent<T>();

    public static bool Printed(string text) => Host.Log.Any(l => l.Contains(text));
}
