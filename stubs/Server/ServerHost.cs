// Stand-in for the app's backend server: hosts the endpoints PostMgr posts to on Kestrel (127.0.0.1), in process or standalone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ReaderServer;

public static class ServerHost
{
    static WebApplication app;
    static readonly Dictionary<string, Func<Req, Reply>> routes = new Dictionary<string, Func<Req, Reply>>(StringComparer.OrdinalIgnoreCase);
    static Store store;
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

    // A 1x1 transparent PNG, the picture behind every /img/... address.
    static readonly byte[] blankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    public static void Main(string[] args)
    {
        string url = "http://127.0.0.1:5080";
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--urls")
                url = args[i + 1];
        Console.WriteLine("Server listening on " + Start(url));
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    /// <summary>Starts the server with fresh state from data.json and returns its base URL ending in "/".</summary>
    public static string Start(string url = "http://127.0.0.1:0")
    {
        Stop();
        store = Store.Load(Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "data.json"));
        routes.Clear();
        UserApi.Register(routes, store);
        BookApi.Register(routes, store);
        ShopApi.Register(routes, store);
        AccountApi.Register(routes, store);
        PayApi.Register(routes, store);
        SettingsApi.Register(routes, store);
        HomeApi.Register(routes, store);
        ArApi.Register(routes, store);

        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        // No console lifetime: Ctrl+C belongs to the process that hosts the server, not to the server.
        builder.Services.AddSingleton<IHostLifetime, PlainLifetime>();
        builder.WebHost.UseUrls(url);
        app = builder.Build();
        app.Use(async (ctx, next) =>
        {
            Console.WriteLine(ctx.Request.Method + " " + ctx.Request.Path);
            await next();
        });
        app.MapGet("/img/{**path}", () => Results.Bytes(blankPng, "image/png"));
        app.MapMethods("/res/{**path}", new[] { "GET", "HEAD" }, (string path, HttpContext ctx) =>
        {
            byte[] bytes;
            lock (store)
                bytes = store.ReadFile(path ?? "", BaseUrl(ctx));
            return bytes == null ? Results.NotFound() : Results.Bytes(bytes, path.EndsWith(".json") ? "application/json" : "application/octet-stream");
        });
        app.MapPost("/{**path}", Dispatch);
        Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
        string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return address.TrimEnd('/') + "/";
    }

    public static void Stop()
    {
        if (app == null)
            return;
        WebApplication stopping = app;
        Task.Run(() => stopping.StopAsync()).GetAwaiter().GetResult();
        ((IDisposable)app).Dispose();
        app = null;
    }

    static string BaseUrl(HttpContext ctx)
    {
        return ctx.Request.Scheme + "://" + ctx.Request.Host + "/";
    }

    static async Task Dispatch(HttpContext ctx)
    {
        var req = new Req { Base = BaseUrl(ctx) };
        req.Token = ctx.Request.Headers["Token"].ToString();
        req.Client = ctx.Request.Headers["Client"].ToString();
        req.Platform = ctx.Request.Headers["Platform"].ToString();
        if (ctx.Request.HasFormContentType)
        {
            var form = await ctx.Request.ReadFormAsync();
            foreach (var pair in form)
                req.Form[pair.Key] = pair.Value.ToString();
            foreach (var file in form.Files)
            {
                using var ms = new MemoryStream();
                await file.CopyToAsync(ms);
                req.Files[file.Name] = ms.ToArray();
            }
        }
        else
        {
            string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            if (body.Length > 0)
                req.Json = JsonNode.Parse(body);
        }

        // "//Order/GetOrderById" and "/Order/GetOrderById" name the same endpoint.
        string path = ctx.Request.Path.Value.Trim('/');
        Reply reply;
        lock (store)
        {
            req.User = store.Tokens.TryGetValue(req.Token, out User user) ? user : null;
            req.Kicked = req.User == null && store.RetiredTokens.ContainsKey(req.Token);
            if (!routes.TryGetValue(path, out var handler))
                reply = Reply.Fail(404, "接口不存在: " + path);
            else if (req.Kicked && !UserApi.SignInPaths.Contains(path))
                reply = new Reply(-1, "账号已在其他设备登录", "illegal");
            else
                reply = handler(req);
        }
        var json = new JsonObject
        {
            ["code"] = reply.Code,
            ["msg"] = reply.Message,
            ["message"] = reply.Message,
            ["data"] = reply.Data == null ? null : JsonSerializer.SerializeToNode(reply.Data, reply.Data.GetType(), jsonOptions)
        };
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(json.ToJsonString(jsonOptions));
    }
}

namespace ReaderServer
{
    internal class PlainLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(System.Threading.CancellationToken cancellationToken) { return Task.CompletedTask; }
        public Task StopAsync(System.Threading.CancellationToken cancellationToken) { return Task.CompletedTask; }
    }

    /// <summary>One posted request: its form fields or JSON body, headers and the user its Token names.</summary>
    internal class Req
    {
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public JsonNode Json;
        public string Token, Client, Platform, Base;
        public User User;
        public bool Kicked;

        public string F(string key) { return Form.TryGetValue(key, out string v) ? v : ""; }

        public int Int(string key) { return int.TryParse(F(key), out int v) ? v : 0; }

        /// <summary>A JSON body value by key, ignoring case; "" when absent.</summary>
        public string J(string key)
        {
            if (Json is JsonObject obj)
                foreach (var pair in obj)
                    if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase) && pair.Value != null)
                        return pair.Value is JsonValue ? pair.Value.ToString() : pair.Value.ToJsonString();
            return "";
        }

        public List<int> JList(string key)
        {
            var list = new List<int>();
            if (Json is JsonObject obj && obj[key] is JsonArray arr)
                foreach (var item in arr)
                    if (item != null && int.TryParse(item.ToString(), out int v))
                        list.Add(v);
            return list;
        }
    }

    /// <summary>A reply: code 0 is success; the message goes out as both msg (older screens) and message (newer ones).</summary>
    internal class Reply
    {
        public int Code;
        public string Message;
        public object Data;

        public Reply(int code, string message, object data)
        {
            Code = code;
            Message = message;
            Data = data;
        }

        public static Reply Ok(object data, string message = "成功") { return new Reply(0, message, data); }
        public static Reply Fail(int code, string message) { return new Reply(code, message, null); }
        // Code 2: the Token header names no signed-in user.
        public static Reply NotSignedIn() { return Fail(2, "请先登录"); }
    }
}
