// Replacement for the company's server and the score server, on 127.0.0.1 only: GET serves the files
// under the root; POST DataBaseTest/aggiungiGiocatore.php, salvaDati.php and login.php keep accounts
// for as long as it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public sealed class ReplacementServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string root;
    readonly Dictionary<string, (string password, string dati)> accounts = new Dictionary<string, (string, string)>();

    public ReplacementServer(int port, string root = null)
    {
        this.root = Path.GetFullPath(root ?? Path.Combine(AppContext.BaseDirectory, "www"));
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose() => listener.Close();

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { context.Response.Close(); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        byte[] body;
        if (context.Request.HttpMethod == "POST")
        {
            string answer = Post(path, HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd()));
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            body = Encoding.UTF8.GetBytes(answer);
        }
        else
        {
            string file = Path.GetFullPath(Path.Combine(root, path));
            if (!file.StartsWith(root) || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            body = File.ReadAllBytes(file);
        }
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    string Post(string path, System.Collections.Specialized.NameValueCollection form)
    {
        string login = form["login"] ?? "", password = form["password"] ?? "";
        lock (accounts)
        {
            bool match = accounts.TryGetValue(login, out var account) && account.password == password;
            switch (path)
            {
                case "DataBaseTest/aggiungiGiocatore.php":
                    if (accounts.ContainsKey(login)) return "ESISTENTE";
                    accounts[login] = (password, "");
                    return "OK";
                case "DataBaseTest/salvaDati.php":
                    if (!match) return "IMPOSSIBILE ACCEDERE";
                    accounts[login] = (password, form["dati"] ?? "");
                    return "OK";
                case "DataBaseTest/login.php":
                    // logins_struttura reads the kept data from index 4.
                    return match ? "OK  " + account.dati : "IMPOSSIBILE ACCEDERE";
                default:
                    return null;
            }
        }
    }

    public static void Main(string[] args)
    {
        int port = 8080;
        string root = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--root") root = args[i + 1];
        }
        using var server = new ReplacementServer(port, root);
        Console.WriteLine("serving " + server.root + " on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
