// Stand-in for the game server and the statistics server: answers every URL that ServerConst builds, from state kept in memory.
// Usage: GameServer <port> [content.xml]; both SERVER_URL (<address>/puzzle) and SERVER_STATISTIC_URL (<address>) may point here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class GameServer
{
	public static readonly List<string> Requests = new List<string>();
	public static readonly Dictionary<string, Dictionary<string, string>> Profiles = new Dictionary<string, Dictionary<string, string>>();
	public static readonly Dictionary<(string Id, string Image, string Level, string Rotataion), int> Scores = new Dictionary<(string, string, string, string), int>();
	static readonly Dictionary<string, (int Amount, int Piggy)> bank = new Dictionary<string, (int, int)>();
	static readonly Dictionary<string, List<string>> purchases = new Dictionary<string, List<string>>();
	static readonly Dictionary<string, string> contents = new Dictionary<string, string>();

	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(int port, string contentPath)
	{
		var xml = contentPath == null ? null : File.ReadAllText(contentPath);
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				var c = listener.GetContext();
				try
				{
					var m = c.Request.HttpMethod;
					var q = c.Request.QueryString;
					var body = new StreamReader(c.Request.InputStream).ReadToEnd();
					var path = c.Request.Url.AbsolutePath;
					var s = ((path.StartsWith("/puzzle/") ? path.Substring(7) : path) + "///").Split('/');
					var id = s[3];
					var code = 200;
					string type = "application/json", text = "";
					lock (Requests)
					{
						Requests.Add((m + " " + c.Request.Url.PathAndQuery + " " + body).TrimEnd());
						switch (m == "HEAD" ? m : m + " " + s[1] + "/" + s[2])
						{
							case "GET profile/login":
								var p = Profile(id);
								text = JsonSerializer.Serialize(new { name = p["name"], avatar = p["avatar"], email = p["email"] });
								break;
							case "GET profile/save":
								p = Profile(id);
								foreach (var k in q.AllKeys.Where(k => k != null))
									p[k] = q[k];
								break;
							case "GET highscore/score":
								int.TryParse(q["score"], out var score);
								Scores[(id, q["image"], q["level"], q["rotataion"])] = score;
								break;
							case "GET highscore/result":
								text = JsonSerializer.Serialize(Profiles.Keys.Concat(Scores.Keys.Select(k => k.Id)).Distinct()
									.Select(i => new { hardwareId = i, score = Scores.GetValueOrDefault((i, q["image"], q["level"], q["rotataion"])) }));
								break;
							case "GET bank/sync":
								int.TryParse(q["money"], out var money);
								int.TryParse(q["piggy"], out var piggy);
								bank[id] = (money, piggy);
								break;
							case "GET bank/total":
								var b = bank.GetValueOrDefault(id);
								text = JsonSerializer.Serialize(new { amount = b.Amount, piggy = b.Piggy });
								break;
							case "GET purchaseHistoryApi/register":
								if (!purchases.TryGetValue(id, out var list))
									purchases[id] = list = new List<string>();
								list.Add(q["purchase"]);
								break;
							case "GET purchaseHistoryApi/show":
								text = JsonSerializer.Serialize(purchases.GetValueOrDefault(id) ?? new List<string>());
								break;
							case "GET content/xml":
								type = "application/xml";
								text = xml;
								code = xml == null ? 404 : 200;
								break;
							case "GET content/user":
								type = "application/xml";
								code = contents.TryGetValue(id, out text) ? 200 : 404;
								break;
							case "POST content/user":
								text = JsonSerializer.Serialize(new { bonus = !contents.ContainsKey(id) });
								contents[id] = body;
								break;
						}
					}
					c.Response.StatusCode = code;
					c.Response.ContentType = type;
					c.Response.Close(Encoding.UTF8.GetBytes(text ?? ""), false);
					Console.WriteLine(m + " " + c.Request.Url.PathAndQuery + " -> " + code);
				}
				catch (Exception e)
				{
					Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " -> " + e.Message);
					c.Response.Abort();
				}
			}
		}) { IsBackground = true }.Start();
	}

	static Dictionary<string, string> Profile(string id)
	{
		if (!Profiles.TryGetValue(id, out var p))
		{
			var n = Profiles.Count + 1;
			Profiles[id] = p = new Dictionary<string, string> { ["name"] = "Player" + n, ["avatar"] = (n % 10).ToString(), ["email"] = "" };
		}
		return p;
	}
}
