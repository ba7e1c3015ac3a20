// Stand-in for the game's web server ("DiceLegend.php" and the two admin tools' pages): an HttpListener
// on 127.0.0.1 that answers each call of the game's CallWWWManager from data.json and one player record
// per user id kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static partial class Server
    {
        static HttpListener listener;
        static readonly object gate = new object();

        public static int Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8089;
            Start(port);
            Console.WriteLine($"[GameServer] listening on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Starts answering on 127.0.0.1:port in the background (the tests call this in-process).
        public static void Start(int port = 8089)
        {
            lock (gate) { Stop(); Store.Load(); Invites.Clear(); Assets.Clear(); }
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var l = listener;
            new Thread(() => Loop(l)) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            lock (gate)   // waits for the request being answered
            {
                if (listener == null) return;
                try { listener.Close(); } catch { }
                listener = null;
            }
        }

        static void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch { return; }
                lock (gate)
                {
                    if (!l.IsListening) return;   // stopped while this request waited: a new start does not answer it
                    try { Serve(ctx); } catch (KeyNotFoundException e) { Reply(ctx, 404, e.Message); } catch (Exception e) { Console.WriteLine("[GameServer] " + e); Reply(ctx, 500, e.Message); }
                }
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var f = new Dictionary<string, string>();
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                f[k] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            string page = ctx.Request.Url.AbsolutePath.Trim('/');
            string call = page == "DiceLegend.php" ? (f.TryGetValue("call", out var c) ? c : (f.ContainsKey("get") ? "handshake" : "")) : page;
            Console.WriteLine("[GameServer] " + call + " " + string.Join(" ", f.Where(x => x.Key != "call").Select(x => x.Key + "=" + x.Value)));
            string text = Answer(call, f);
            if (text == null) Reply(ctx, 404, "Unknown call: " + call);
            else Reply(ctx, 200, text);
        }

        static void Reply(HttpListenerContext ctx, int status, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = b.Length;
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.Close();
            }
            catch (Exception e) { Console.WriteLine("[GameServer] reply dropped, the client went away: " + e.Message); }
        }
    }
}
