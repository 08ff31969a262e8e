using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game server's stand-in on a free loopback port, points the game at it and starts the game as
/// the example does; the tests then share that running game.
/// </summary>
public abstract class GameTest
{
	protected static readonly string Address;
	protected static readonly HttpClient Client = new HttpClient();

	static GameTest()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", Address);
		Environment.SetEnvironmentVariable("STATISTIC_SERVER_ADDRESS", Address);
		Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", Directory.CreateTempSubdirectory().FullName);
		GameServer.Start(port, Path.Combine(AppContext.BaseDirectory, "Resources", "Content.xml"));
		Program.Start();
		Program.Settle();
	}

	protected static ViewControllerBase Top { get { return NavigationController.TopController; } }

	protected static bool Sent(string part)
	{
		lock (GameServer.Requests)
			return GameServer.Requests.Any(request => request.Contains(part));
	}

	protected static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		UIEventListener.Get(go).onClick(go);
		Program.Settle();
	}

	/// <summary>Runs the action with the game server's address pointing where nothing answers.</summary>
	protected static void WhileServerIsDown(Action action)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", "http://127.0.0.1:1");
		try
		{
			action();
			Program.Settle();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", Address);
		}
	}

	protected static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
			Program.Settle();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
