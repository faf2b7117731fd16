// Stand-in for the app's servers: the admin API (token, contents, smart spaces, events),
// the festival event API (HEAD with Last-Modified, overview and details per language) and the two survey forms.
// Answers come from the JSON files in the data folder; what is posted is kept (GET /_posted) and printed.
// DELETE /_tokens forgets the issued tokens, so the next admin call is refused (for tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Stubs
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--urls");
            using (var app = Start(args[0], i >= 0 ? args[i + 1] : "http://localhost:5080"))
                app.WaitForShutdown();
        }

        /// <summary>Starts the server on dataDir at url (e.g. http://localhost:5081); dispose to stop.</summary>
        public static WebApplication Start(string dataDir, string url)
        {
            dataDir = Path.GetFullPath(dataDir);
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var tokens = new Dictionary<string, DateTime>();
            var posted = new JsonArray();
            app.Run(ctx => Answer(ctx, dataDir, tokens, posted));
            app.StartAsync().GetAwaiter().GetResult();
            Console.WriteLine("Server on " + string.Join(" ", app.Urls) + ", data " + dataDir);
            return app;
        }

        static async Task Answer(HttpContext ctx, string dataDir, Dictionary<string, DateTime> tokens, JsonArray posted)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            string path = req.Path.Value, file;
            Match m;
            JsonNode body = null;
            if (HttpMethods.IsPost(req.Method))
            {
                body = req.HasFormContentType
                    ? new JsonObject((await req.ReadFormAsync()).Select(f => KeyValuePair.Create(f.Key, (JsonNode)f.Value.ToString())))
                    : JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync());
                Console.WriteLine("POST " + path + " " + body.ToJsonString());
            }
            Action keep = () => { lock (posted) posted.Add(new JsonObject { ["path"] = path, ["body"] = body.DeepClone() }); };

            if (path == "/_posted")
            {
                string all;
                lock (posted)
                    all = posted.ToJsonString();
                await res.WriteAsync(all);
            }
            else if (path == "/_tokens" && HttpMethods.IsDelete(req.Method))
            {
                lock (tokens)
                    tokens.Clear();
            }
            else if (body != null && path.EndsWith("/token"))
            {
                // Admin API: a bearer token for the client id in admin.json.
                keep();
                var admin = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "admin.json")));
                if ((string)body["grant_type"] != "client_credentials" || (string)body["client_id"] != (string)admin["clientId"])
                {
                    res.StatusCode = 400;
                    await res.WriteAsJsonAsync(new { error = "invalid_client" });
                    return;
                }
                var token = Guid.NewGuid().ToString("N");
                var issued = DateTime.UtcNow;
                var expires = issued.AddSeconds((int)admin["tokenLifetimeSeconds"]);
                lock (tokens)
                    tokens[token] = expires;
                await res.WriteAsync(new JsonObject
                {
                    ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = (int)admin["tokenLifetimeSeconds"],
                    ["userName"] = (string)body["client_id"], [".issued"] = issued, [".expires"] = expires
                }.ToJsonString());
            }
            else if ((m = Regex.Match(path, "/v1/applications/([^/]+)/(contents|smartspaces|events)$")).Success)
            {
                // Admin API: every call carries a token that this server issued and that has not expired.
                string auth = req.Headers.Authorization;
                bool known;
                lock (tokens)
                    known = auth != null && auth.StartsWith("Bearer ") && tokens.TryGetValue(auth.Substring(7), out var exp) && exp > DateTime.UtcNow;
                file = Path.Combine(dataDir, "applications", m.Groups[1].Value, m.Groups[2].Value + ".json");
                if (!known)
                    res.StatusCode = 401;
                else if (!Directory.Exists(Path.GetDirectoryName(file)))
                    res.StatusCode = 404;
                else if (body == null)
                    await SendJson(res, file);
                else
                    keep();
            }
            else if ((m = Regex.Match(path, "/head/([^/]+)$")).Success)
            {
                // Event API: Last-Modified of the overview or of one activity = newest write time of its files.
                var times = Directory.GetFiles(Path.Combine(dataDir, "events"), m.Groups[1].Value + ".*.json").Select(File.GetLastWriteTimeUtc).ToList();
                if (times.Count == 0)
                    res.StatusCode = 404;
                else
                    res.Headers.LastModified = times.Max().ToString("R");
            }
            else if ((m = Regex.Match(path, "/events/([^/]+)\\.json$")).Success)
            {
                // Event API: overview.json or {id}.json in the asked language.
                await SendJson(res, Path.Combine(dataDir, "events", m.Groups[1].Value + "." + req.Query["language"] + ".json"));
            }
            else if ((m = Regex.Match(path, "/images/([^/]+)$")).Success && File.Exists(file = Path.Combine(dataDir, "images", m.Groups[1].Value)))
            {
                res.ContentType = "image/png";
                await res.SendFileAsync(file);
            }
            else if (body != null && req.HasFormContentType)
            {
                // Any other form post is a survey form's answer.
                keep();
            }
            else
            {
                res.StatusCode = 404;
            }
        }

        static async Task SendJson(HttpResponse res, string file)
        {
            if (!File.Exists(file))
            {
                res.StatusCode = 404;
                return;
            }
            res.ContentType = "application/json; charset=utf-8";
            await res.SendFileAsync(file);
        }
    }
}
