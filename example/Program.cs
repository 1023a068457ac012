// The start: the host's part. It builds the scene, runs one frame, then plays the commands typed on
// standard input, one a line, and prints after each what the stand-ins printed and a status line.
// Usage: dotnet run --project example [-- --seed N] [--prefs FILE]
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
	public const float frame = 0.02f;
	const float tileGap = 5.5f;

	public static void Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
			if (args[i] == "--prefs") Host.UsePrefsFile(args[i + 1]);
		}
		Scene scene = new Scene();
		Host.Frame(frame);
		Console.WriteLine(Report(scene));
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length > 0 && !line.StartsWith("#")) Console.WriteLine(Run(scene, line));
		}
	}

	/// <summary>Plays one command and returns what the player would see after it.</summary>
	public static string Run(Scene scene, string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		int frames = 1;
		switch (words[0])
		{
			case "click":
				MethodInfo handler = typeof(scr__GameMaster).GetMethod("Inspector_" + arg);
				if (handler == null) return "no handler Inspector_" + arg;
				ParameterInfo[] parameters = handler.GetParameters();
				handler.Invoke(scene.gameMaster, parameters.Length == 0 ? null
					: new[] { Convert.ChangeType(words.Length > 2 ? words[2] : "", parameters[0].ParameterType) });
				break;
			case "key":
				Host.Press(Enum.Parse<KeyCode>(arg));
				break;
			case "pad":
				scene.gameMaster.gravityChangerPrefab.GetComponent<scr_GravityChanger>().mobileInput = arg == "left" ? -1 : arg == "right" ? 1 : 0;
				break;
			case "wait":
				frames = (int)Math.Round(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / frame);
				break;
			case "roll":
				frames = Roll(scene);
				break;
			case "ad":
				Host.AdResult = Enum.Parse<ShowResult>(arg, true);
				break;
			case "show":
				Host.Output.AddRange(Maze());
				break;
			default:
				return "unknown command: " + command;
		}
		for (int i = 0; i < frames; i++) Host.Frame(frame);
		return Report(scene);
	}

	/// <summary>
	/// The host's physics in its plainest form: the player moves one tile position a frame along
	/// the main axis of gravity, until a wall is in the way, the player is gone, or 100 steps.
	/// Returns the frames still to run.
	/// </summary>
	static int Roll(Scene scene)
	{
		GameObject player = scr__GameMaster.playerClone;
		Vector2 gravity = Physics2D.gravity;
		Vector3 step = Math.Abs(gravity.x) > Math.Abs(gravity.y)
			? new Vector3(Math.Sign(gravity.x) * tileGap, 0, 0) : new Vector3(0, Math.Sign(gravity.y) * tileGap, 0);
		for (int i = 0; i < 100 && player && player.activeSelf && Time.timeScale > 0; i++)
		{
			if (Physics2D.OverlapPoint(player.transform.position + step, scene.gameMaster.tileMask))
			{
				player.SendMessage("OnCollisionEnter2D", new Collision2D());
				return 1;
			}
			player.transform.position = player.transform.position + step;
			Host.Frame(frame);
		}
		return 0;
	}

	/// <summary>The maze as rows of text, top row first, one character a tile position.</summary>
	static List<string> Maze()
	{
		Dictionary<(int, int), char> marks = new Dictionary<(int, int), char>();
		foreach (GameObject tracker in GameObject.FindGameObjectsWithTag("Tracker"))
		{
			Color color = tracker.GetComponent<SpriteRenderer>().color;
			Mark(marks, tracker, color.b > 0 ? '.' : color.g > 0 ? 'g' : 'r');
		}
		foreach (var (tag, mark) in new[] { ("Maze", '#'), ("Orb", 'o'), ("Finish", 'E'), ("Player", 'P') })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) Mark(marks, go, mark);
		List<string> rows = new List<string>();
		if (marks.Count == 0) return rows;
		int minX = int.MaxValue, maxX = int.MinValue, minY = int.MaxValue, maxY = int.MinValue;
		foreach ((int x, int y) in marks.Keys)
		{
			minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
			minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
		}
		for (int y = maxY; y >= minY; y--)
		{
			char[] row = new char[maxX - minX + 1];
			for (int x = minX; x <= maxX; x++) row[x - minX] = marks.TryGetValue((x, y), out char c) ? c : ' ';
			rows.Add(new string(row));
		}
		return rows;
	}

	static void Mark(Dictionary<(int, int), char> marks, GameObject go, char mark)
	{
		Vector3 p = go.transform.position;
		marks[((int)Math.Round(p.x / tileGap), (int)Math.Round(p.y / tileGap))] = mark;
	}

	/// <summary>What the stand-ins printed since the last report, then the status line.</summary>
	public static string Report(Scene scene)
	{
		scr__GameMaster gm = scene.gameMaster;
		List<string> shown = new List<string>();
		foreach (FieldInfo f in typeof(scr__GameMaster).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!f.Name.StartsWith("GUI_")) continue;
			GameObject panel = (GameObject)f.GetValue(gm);
			Button button = panel.GetComponent<Button>();
			if (panel.activeInHierarchy && panel.GetComponent<Text>() == null)
				shown.Add(f.Name + (button != null && !button.interactable ? "(off)" : ""));
		}
		List<string> texts = new List<string>();
		foreach (Text text in scene.texts)
			if (text.gameObject.activeInHierarchy && text.text.Length > 0) texts.Add("\"" + text.text.Replace("\n", " ") + "\"");
		List<string> lines = new List<string>(Host.Output);
		Host.Output.Clear();
		lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"shown: {11} | texts: {12} | timeScale {0} | timeLeft {1:0.00} | mazeType {2} | mazeLevel {3} | maze {4} x {5} | orbs {6} / {7} | roomVisited {8} | chances orbs {9} video {10}",
			Time.timeScale, scr__GameMaster.timeLeft, scr__GameMaster.mazeType, scr__GameMaster.mazeLevel, scr__GameMaster.gx_num,
			scr__GameMaster.gy_num, scr__GameMaster.OrbCollected, scr__GameMaster.requiredOrbs, scr__GameMaster.roomVisited,
			scr__GameMaster.chanceUsed_orbs, scr__GameMaster.chanceUsed_video, string.Join(" ", shown), string.Join(" ", texts)));
		return string.Join(Environment.NewLine, lines);
	}
}
