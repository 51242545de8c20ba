// Stand-in for the ad server and the game-stats server, on loopback (HttpListener, a free port of
// 127.0.0.1), serving from servers.json beside this file and from what callers sent before.
// WWW reaches it when the setting WWW_SERVER holds its address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;

public class StandInServer
{
    public static StandInServer Running;

    /// <summary>servers.json: ad projects per OS, picture sizes, the link list and a Facebook test user.</summary>
    public static JsonNode Data => JsonNode.Parse(typeof(StandInServer).Assembly.GetManifestResourceStream("servers.json"));

    public readonly string Address;
    /// <summary>The scores kept per fb_id, as the last upload sent them.</summary>
    public readonly Dictionary<string, JsonNode> Scores = new Dictionary<string, JsonNode>();
    readonly HashSet<string> tokens = new HashSet<string>();
    readonly HttpListener listener = new HttpListener();

    /// <summary>Starts the server once per process and returns it.</summary>
    public static StandInServer Start() => Running ??= new StandInServer();

    StandInServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Address);
        listener.Start();
        new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body = new StreamReader(request.InputStream).ReadToEnd();
        var form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
        string token = (request.Headers["Authorization"] ?? "").Replace("Token ", "");
        string path = request.Url.AbsolutePath;
        int status = 200;
        byte[] answer;
        lock (tokens)
        {
            JsonNode data = Data;
            if (path == "/api/v1/auth/" && form.TryGetValue("username", out string user) && user != "")
                answer = Json(new JsonObject { ["token"] = NewToken() });
            else if (path == "/api/v1/register/" && form.TryGetValue("facebook_token", out string fb) && fb == (string)data["facebook"]["token"])
                answer = Json(new JsonObject { ["token"] = NewToken() });
            else if (path == "/links" && request.HttpMethod == "POST")
                answer = Json(data["links"]);
            else if (path.StartsWith("/pic/"))
                answer = new Texture2D(64, 64).EncodeToPNG();
            else if (path.StartsWith("/api/v1/ads/project-file/") && data["ads"].AsObject().SelectMany(os => os.Value.AsArray())
                .SelectMany(p => p["project_files"].AsArray()).FirstOrDefault(f => path == "/api/v1/ads/project-file/" + f["id"] + "/") is JsonNode file)
            {
                JsonNode size = data["sizes"][(string)file["file_type"]];
                answer = new Texture2D((int)size[0], (int)size[1]).EncodeToPNG();
            }
            else if ((path == "/api/v1/ads/projects/" || path == "/api/v1/update-scores/") && !tokens.Contains(token))
            {
                status = 401;
                answer = Json(new JsonObject { ["detail"] = "Authentication credentials were not provided." });
            }
            else if (path == "/api/v1/ads/projects/")
                answer = Json(new JsonObject { ["results"] = data["ads"][request.QueryString["oc"] ?? ""]?.DeepClone() ?? new JsonArray() });
            else if (path == "/api/v1/update-scores/" && request.HttpMethod == "POST")
            {
                JsonNode upload = JsonNode.Parse(body);
                Scores[(string)upload["fb_id"]] = upload["data_scores"];
                answer = Json(new JsonObject { ["result"] = new JsonObject { ["game_name"] = upload["game_name"].DeepClone(), ["fb_id"] = upload["fb_id"].DeepClone(), ["kept"] = upload["data_scores"].DeepClone() } });
            }
            else
            {
                status = request.HttpMethod == "POST" ? 400 : 404;
                answer = Json(new JsonObject { ["detail"] = "Not found." });
            }
        }
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(answer);
        context.Response.Close();
    }

    string NewToken()
    {
        string token = Guid.NewGuid().ToString("N");
        tokens.Add(token);
        return token;
    }

    static byte[] Json(JsonNode node) => Encoding.UTF8.GetBytes(node.ToJsonString());
}
