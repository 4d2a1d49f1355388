// Stand-in for the app's backend (shared/DESIGN.md "The server stand-in"): an HttpListener on
// 127.0.0.1 that answers /api/evvirix/<group>/<name> from in-memory state seeded by a JSON file.
//   dotnet run --project stubs/Server -- --port 5080 --seed stubs/Server/seed.json
// Tests start the same server in-process: using var s = BackendServer.Start(seedJson); s.Url ...
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 5080;
        string seed = null;
        bool verbose = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
            else if (args[i] == "--verbose") verbose = true;
            else { Console.Error.WriteLine("usage: Server [--port N] [--seed FILE] [--verbose]"); return 2; }
        }
        seed ??= new[] { "stubs/Server/seed.json", "seed.json", Path.Combine(AppContext.BaseDirectory, "seed.json") }
            .FirstOrDefault(File.Exists);
        if (seed == null || !File.Exists(seed)) { Console.Error.WriteLine($"seed file not found: {seed}"); return 2; }

        BackendServer started;
        try { started = BackendServer.Start(File.ReadAllText(seed), port); }
        catch (Exception e) when (e is System.Net.HttpListenerException or JsonException)
        {
            Console.Error.WriteLine($"cannot start: {e.Message}");
            return 1;
        }
        using var server = started;
        if (verbose) server.Log = Console.WriteLine;
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        Console.WriteLine($"Server listening on {server.Url} (seed {seed}, clock {server.State.Now:yyyy-MM-ddTHH:mm:ssZ})");
        stop.Wait();
        return 0;
    }
}

public sealed class BackendServer : IDisposable
{
    /// <summary>Base URL without a trailing slash, e.g. http://127.0.0.1:5080 (the app's ServerUrl).</summary>
    public string Url { get; }
    public State State { get; }
    /// <summary>Optional request log (one line per request).</summary>
    public Action<string> Log { get; set; }

    readonly HttpListener listener;
    readonly Api api;
    readonly object gate = new();

    static readonly JsonSerializerOptions JsonOut = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>A 4x4 white PNG: the answer to every image request.</summary>
    public static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAD0lEQVR42mP4jwQYiOMAANuQL9HXPgz1AAAAAElFTkSuQmCC");

    BackendServer(State state, HttpListener l, int port)
    {
        State = state; listener = l;
        Url = $"http://127.0.0.1:{port}";
        api = new Api(state, Url);
        new Thread(AcceptLoop) { IsBackground = true, Name = "BackendServer" }.Start();
    }

    /// <summary>Loads the seed and listens on 127.0.0.1:port (0 = a free port, see Url).</summary>
    public static BackendServer Start(string seedJson, int port = 0)
    {
        var state = State.Load(seedJson);
        for (int attempt = 0; ; attempt++)
        {
            int p = port;
            if (p == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                p = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var l = new HttpListener();
            l.Prefixes.Add($"http://127.0.0.1:{p}/");
            try { l.Start(); return new BackendServer(state, l, p); }
            catch (HttpListenerException) when (port == 0 && attempt < 5) { l.Close(); }
        }
    }

    void AcceptLoop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        try
        {
            var path = ctx.Request.Url?.AbsolutePath ?? "/";
            var lower = path.ToLowerInvariant();
            if (lower.Contains("/img/") || lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg"))
            {
                Log?.Invoke($"{ctx.Request.HttpMethod} {path} -> png");
                Write(ctx, Png, "image/png");
                return;
            }
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            var segs = path.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            var route = segs.Length >= 2 ? segs[^2] + "/" + segs[^1] : path.Trim('/');
            var fields = Fields(ctx.Request.Url?.Query, body);
            JsonObject reply;
            lock (gate) reply = api.Handle(route, fields);
            var text = reply.ToJsonString(JsonOut);
            Log?.Invoke($"{ctx.Request.HttpMethod} {path} {fields.ToJsonString(JsonOut)} -> {(text.Length > 300 ? text[..300] + "..." : text)}");
            Write(ctx, Encoding.UTF8.GetBytes(text), "application/json; charset=utf-8");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            try { ctx.Response.Abort(); } catch { }
        }
    }

    /// <summary>The request's fields: query pairs (GlobalInfo.Get_Server_API_for_Get), then form pairs,
    /// then the JSON object in the form field `data` (the ticker's `data` is "null": no fields).</summary>
    static JsonObject Fields(string query, string body)
    {
        var o = new JsonObject();
        string data = null;
        foreach (var src in new[] { query?.TrimStart('?'), body })
        {
            if (string.IsNullOrEmpty(src)) continue;
            foreach (var pair in src.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                var k = WebUtility.UrlDecode(eq < 0 ? pair : pair[..eq]);
                var v = eq < 0 ? "" : WebUtility.UrlDecode(pair[(eq + 1)..]);
                if (k == "data" && v.StartsWith('{')) data = v; else o[k] = v;
            }
        }
        if (data == null) return o;
        var j = JsonNode.Parse(data).AsObject();
        foreach (var kv in j.ToList()) { j.Remove(kv.Key); o[kv.Key] = kv.Value; }
        return o;
    }

    static void Write(HttpListenerContext ctx, byte[] bytes, string type)
    {
        ctx.Response.StatusCode = 200;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.OutputStream.Close();
    }

    public void Dispose()
    {
        try { if (listener.IsListening) listener.Stop(); } catch { }
        try { listener.Close(); } catch { }
    }
}
