// Stand-in for the game's server (controllerPage.aspx), which can't be had: a plain program on loopback that
// answers the pages the game's scripts send. A request is the form field callParams holding the request JSON;
// its PageName picks the page. A reply is the FinalServerResponse envelope: ServerResponse.Response holds
// JSON texts by name, e.g. "ResponseStatus".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static partial class GameServer
{
    public const string Prefix = "http://127.0.0.1:9090/client/";
    static readonly Dictionary<string, Func<JsonElement, Dictionary<string, object>>> pages =
        new Dictionary<string, Func<JsonElement, Dictionary<string, object>>>
    {
        { "gw3d_LeadersBoard.aspx", Leaderboard },
        { "gw3d_inAppServerLogs.aspx", InAppServerLogs },
    };
    static HttpListener listener;

    public static void Main()
    {
        Start();
        Console.WriteLine("game server on " + Prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts listening in the background, once; false when another server holds the port.</summary>
    public static bool Start()
    {
        var l = new HttpListener();
        lock (pages)
        {
            if (listener != null) return true;
            l.Prefixes.Add(Prefix);
            try { l.Start(); }
            catch (HttpListenerException) { return false; }
            listener = l;
        }
        new Thread(() => Serve(l)) { IsBackground = true }.Start();
        return true;
    }

    /// <summary>Stops listening, as a server that went down; started again, it has forgotten its participants.</summary>
    public static void Stop()
    {
        lock (pages)
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
            lock (participants) participants.Clear();
        }
    }

    static void Serve(HttpListener l)
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = l.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { }
    }

    static void Answer(HttpListenerContext context)
    {
        int status = 200;
        string body;
        try
        {
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            JsonElement call = JsonDocument.Parse(Field(form, "callParams")).RootElement.GetProperty("call_params");
            string page = call.GetProperty("PageName").GetString();
            Func<JsonElement, Dictionary<string, object>> answer;
            if (pages.TryGetValue(page, out answer))
            {
                var response = new Dictionary<string, string>();
                foreach (var part in answer(call)) response[part.Key] = part.Value as string ?? JsonSerializer.Serialize(part.Value);
                body = JsonSerializer.Serialize(new { ServerResponse = new { Response = response } });
            }
            else { status = 404; body = "no page " + page; }
        }
        catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is ArgumentNullException)
        {
            status = 400;
            body = e.Message;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static string Field(string form, string name)
    {
        foreach (string pair in form.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name)
                return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
        }
        return null;
    }

    /// <summary>A ResponseStatus: the message under the status code's number (1 is Success).</summary>
    static Dictionary<string, object> Status(int code, string message)
    {
        return new Dictionary<string, object> { { "ResponseStatus", new { info = new Dictionary<string, string> { { code.ToString(), message } } } } };
    }
}
