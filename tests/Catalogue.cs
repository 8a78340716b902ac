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

    /// <summary>An address where no server listens.</summary>
    public static string Down => "http://127.0.0.1:" + FreePort() + "/";

    public static void Run(params string[] args) => Program.Run(new[] { "--server", Url }.Concat(args).ToArray());

    public static T Get<T>(string path) where T : class => GameObject.Find(path)?.GetComponent<T>();

    public static bool Printed(string text) => Host.Log.Any(l => l.Contains(text));
}
