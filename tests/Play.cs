using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes with the player's typed commands and reads what is shown.
public static class Play
{
	public static readonly List<string> Console = new List<string>();

	static Play()
	{
		Scenes.Register();
		Host.Log = Console.Add;
	}

	// Opens a scene with these saved preferences, as if the player had come from the one before.
	public static void Open(string scene, params (string key, object value)[] prefs) { Open(scene, null, prefs); }

	// The same, with the scene's inspector data changed by edit before its first frame.
	public static void Open(string scene, Action edit, params (string key, object value)[] prefs)
	{
		Host.Reset();
		Console.Clear();
		foreach ((string key, object value) in prefs) { Host.Prefs[key] = value; }
		Host.Load(scene);
		edit?.Invoke();
		Host.Frame();
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) { Commands.Run(c, TextWriter.Null); }
	}

	public static GameObject Obj(string name, int n = 1) { return Commands.Find(name, n); }
	public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	public static IEnumerable<GameObject> All(string name) { return Host.Objects.Where(o => o.name == name && o.activeInHierarchy); }
	public static string Scene { get { return Host.CurrentScene; } }

	public static bool Shown(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go) { return false; }
		Renderer r = go.GetComponent<Renderer>();
		Text t = go.GetComponent<Text>();
		Image i = go.GetComponent<Image>();
		return r != null && r.enabled || t != null && t.enabled || i != null && i.enabled;
	}

	// The animation was started (a popup stays up once it has played).
	public static bool Played(string name) { return Get<Animation>(name).player.clip != null; }

	public static string Text(string name) { return Get<Text>(name).text; }
	public static object Pref(string key) { return Host.Prefs.TryGetValue(key, out object v) ? v : null; }

	// The clips that the scene's sounds are playing now.
	public static List<string> Sounds()
	{
		return Host.Objects.SelectMany(o => o.GetComponents<AudioSource>()).Where(s => s.isPlaying).Select(s => s.played.name).ToList();
	}

	public static void Click(GameObject go)
	{
		Vector3 p = go.GetComponent<Collider2D>().Area().center;
		Host.Pointer(p, press: true);
		Host.Frame();
		Host.Pointer(p, release: true);
		Host.Frame();
	}
}

// The school server stand-in on a free loopback port, reached through the proxy setting as the game
// reaches it; Stop leaves the proxy pointing at a closed port, so the server is unreachable.
public sealed class Server : IDisposable
{
	readonly WebApplication app;
	public readonly string Url;

	public Server(bool running = true)
	{
		Url = "http://127.0.0.1:" + FreePort();
		HttpClient.DefaultProxy = new WebProxy(Url);
		if (running) { app = SchoolServer.Start(Url); }
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public string Get(string pathAndQuery)
	{
		using (HttpClient c = new HttpClient()) { return c.GetStringAsync("http://www.school.example" + pathAndQuery).Result; }
	}

	public void Dispose()
	{
		if (app != null) { app.StopAsync().Wait(); }
	}
}
