// Each test starts from a new launch, as the start does: an empty stand-in, the scripts' static
// state cleared, the scene of example/ built and its first frame run.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected Scene scene;
	protected scr__GameMaster gm { get { return scene.gameMaster; } }

	protected GameTest() { Launch(7, null); }

	protected void Launch(int seed, string prefsFile)
	{
		Host.Reset();
		foreach (Type type in typeof(scr__GameMaster).Assembly.GetTypes())
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		if (prefsFile != null) Host.UsePrefsFile(prefsFile);
		UnityEngine.Random.InitState(seed);
		scene = new Scene();
		Host.Frame(Program.frame);
		Host.Output.Clear();
	}

	/// <summary>Plays the commands as the start does; returns all that they printed.</summary>
	protected string Play(params string[] commands)
	{
		StringBuilder printed = new StringBuilder();
		foreach (string command in commands) printed.AppendLine(Program.Run(scene, command));
		return printed.ToString();
	}

	/// <summary>A new game of the maze type, up to its Tap to Continue.</summary>
	protected string NewGame(int mazeType) { return Play("click PlayGame", "click MazeSelection " + mazeType, "wait 0.02"); }

	/// <summary>A new game, tapped and played until the time is out.</summary>
	protected string TimeOut(int mazeType)
	{
		NewGame(mazeType);
		return Play("click TapToContinue", "wait " + (scr__GameMaster.timeLeft + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	protected static GameObject Player { get { return scr__GameMaster.playerClone; } }
	protected static float Alpha(GameObject go) { return go.GetComponent<SpriteRenderer>().color.a; }
}
