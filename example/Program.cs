// The example's start: opens SignIn on the Unity stand-in and plays the game from typed commands,
// one a line, printing what a player would see. End of input or Application.Quit ends the run.
//   click NAME [N]        press and release on the (N-th) object of that name
//   drag X1 Y1 X2 Y2      press at X1 Y1, move across in small steps, release at X2 Y2 (world units)
//   type FIELD TEXT       the text of an input field
//   select NAME INDEX     an item of a dropdown
//   key KEY               a key press (Escape)
//   wait SECONDS          let the game run
//   show                  the objects that are shown, and what sound plays
//   prefs                 the saved preferences
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Host.Load("SignIn");
		Host.Frame();
		Console.WriteLine("== scene SignIn");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			Commands.Run(line, Console.Out);
		}
	}
}

public static class Commands
{
	public static void Run(string line, TextWriter output)
	{
		string scene = Host.CurrentScene;
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) { return; }
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try {
			switch (words[0]) {
			case "click": Click(rest); break;
			case "drag": Drag(F(words[1]), F(words[2]), F(words[3]), F(words[4])); break;
			case "type": Find(words[1], 1).GetComponent<InputField>().text = rest.Substring(words[1].Length).Trim(); break;
			case "select":
				Find(words[1], 1).GetComponentsInChildren<Dropdown>()[0].value = int.Parse(words[2]);
				Host.Frame();
				break;
			case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); Host.Frame(); break;
			case "wait": Host.Wait(F(words[1])); break;
			case "show": Show(output); break;
			case "prefs":
				foreach (KeyValuePair<string, object> p in Host.Prefs) { output.WriteLine(p.Key + " = " + p.Value); }
				break;
			default: output.WriteLine("unknown command: " + words[0]); break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException || e is InvalidOperationException) {
			output.WriteLine("cannot do that: " + line);
		}
		if (Host.CurrentScene != scene) {
			Host.Frame();
			output.WriteLine("== scene " + Host.CurrentScene);
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The N-th active object of that name, in scene order.
	public static GameObject Find(string name, int n)
	{
		return Host.Objects.Where(o => o.name == name && o.activeInHierarchy).Skip(n - 1).First();
	}

	static void Click(string rest)
	{
		string[] words = rest.Split(' ');
		int n = 1;
		if (words.Length > 1 && int.TryParse(words[^1], out n)) { rest = rest.Substring(0, rest.LastIndexOf(' ')); } else { n = 1; }
		GameObject go = Find(rest, n);
		Collider2D c = go.GetComponent<Collider2D>();
		Vector3 p = c != null ? c.Area().center : go.transform.position;
		Host.Pointer(p, press: true);
		Host.Frame();
		Host.Pointer(p, release: true);
		Host.Frame();
	}

	static void Drag(float x1, float y1, float x2, float y2)
	{
		Host.Pointer(new Vector3(x1, y1, 0f), press: true);
		Host.Frame();
		int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1)) / 0.1f));
		for (int i = 1; i <= steps; i++) {
			Host.Pointer(new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0f));
			Host.Frame();
		}
		Host.Frame();
		Host.Pointer(new Vector3(x2, y2, 0f), release: true);
		Host.Frame();
	}

	// One line for each shown object: active, with its renderer, Text or Image enabled.
	public static void Show(TextWriter output)
	{
		output.WriteLine("-- " + Host.CurrentScene + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
		foreach (GameObject go in Host.Objects) {
			if (!go.activeInHierarchy) { continue; }
			List<string> parts = new List<string>();
			foreach (Component c in go.components) {
				if (c is SpriteRenderer r && r.enabled) {
					parts.Add("sprite " + (r.sprite == null ? "none" : r.sprite.name) + (r.color.ToString() == "#FFFFFFFF" ? string.Empty : " " + r.color));
				} else if (c is Text t && t.enabled) {
					parts.Add("text \"" + t.text + "\"");
				} else if (c is Image i && i.enabled) {
					parts.Add("image " + (i.sprite == null ? "none" : i.sprite.name));
				} else if (c is InputField f) {
					parts.Add("field \"" + f.text + "\"");
				} else if (c is Dropdown d && d.options.Count > 0) {
					parts.Add("options " + string.Join("|", d.options) + " picked " + d.value);
				} else if (c is Animation a && a.player.clip != null) {
					parts.Add("animation " + a.player.clip.name + (a.isPlaying ? " playing" : " played"));
				} else if (c is AudioSource s && s.isPlaying) {
					parts.Add("sound " + s.played.name);
				}
			}
			string name = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
			if (parts.Count > 0) { output.WriteLine(name + " at " + (Vector2)go.transform.position + ": " + string.Join(", ", parts)); }
		}
	}
}
