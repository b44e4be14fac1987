// Stand-in for the game's server: HTTP on 127.0.0.1 (a free port) answering the login sync and the
// friends' highest levels for the users and friends that the host gives it, progress kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    class User
    {
        public string Username;
        public int HightestLevel;
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public List<string> Friends = new List<string>();
    }

    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly HttpListener listener = new HttpListener();
    public string Url { get; private set; }

    public GameServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    public void AddUser(string id, string username, int hightestLevel = 0)
    {
        lock (users) users[id] = new User { Username = username, HightestLevel = hightestLevel };
    }

    public void AddFriend(string userId, string friendId)
    {
        lock (users) { users[userId].Friends.Add(friendId); users[friendId].Friends.Add(userId); }
    }

    public string AvatarUrl(string id)
    {
        return Url + "avatar?id=" + Uri.EscapeDataString(id);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            JsonObject answer;
            lock (users) answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString["userId"] ?? context.Request.QueryString["id"], body);
            byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToJsonString());
            context.Response.StatusCode = answer == null && !context.Request.Url.AbsolutePath.EndsWith("avatar") ? 404 : 200;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    JsonObject Answer(string path, string id, string body)
    {
        if (path.EndsWith("login"))
        {
            JsonNode request = JsonNode.Parse(body);
            id = (string)request["UserId"];
            if (id == null || !users.ContainsKey(id)) return Refuse("Login refused");
            User user = users[id];
            user.HightestLevel = Math.Max(user.HightestLevel, (int)request["HightestLevel"]);
            foreach (JsonNode level in request["MapsData"]?.AsArray() ?? new JsonArray())
            {
                int number = int.Parse(level["level"].ToString()), star = int.Parse(level["star"].ToString());
                user.Stars[number] = Math.Max(star, user.Stars.GetValueOrDefault(number));
            }
            JsonArray maps = new JsonArray(user.Stars.OrderBy(s => s.Key).Select(s => (JsonNode)new JsonObject { ["level"] = s.Key.ToString(), ["star"] = s.Value.ToString() }).ToArray());
            return new JsonObject {
                ["Code"] = 200, ["Message"] = "Login success", ["ResultMessage"] = "",
                ["Data"] = new JsonObject { ["UserId"] = id, ["Username"] = user.Username, ["AvatarUrl"] = AvatarUrl(id), ["HightestLevel"] = user.HightestLevel, ["MapsData"] = maps }
            };
        }
        if (path.EndsWith("friends"))
        {
            if (id == null || !users.ContainsKey(id)) return Refuse("Unknown user");
            JsonArray groups = new JsonArray(users[id].Friends.Where(f => users[f].HightestLevel > 0).GroupBy(f => users[f].HightestLevel).OrderBy(g => g.Key).Select(g => (JsonNode)new JsonObject {
                ["Level"] = g.Key,
                ["Friends"] = new JsonArray(g.Select(f => (JsonNode)new JsonObject { ["FriendAvatar"] = AvatarUrl(f) }).ToArray())
            }).ToArray());
            return new JsonObject { ["Code"] = 200, ["Data"] = groups };
        }
        return null;
    }

    static JsonObject Refuse(string message)
    {
        return new JsonObject { ["Code"] = 401, ["Message"] = message, ["ResultMessage"] = "" };
    }

    public void Dispose()
    {
        listener.Close();
    }
}
