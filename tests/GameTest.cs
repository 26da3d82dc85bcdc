using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Each test starts the game as example/ does, in a fresh folder with fresh PlayerPrefs, and reads
// what the scripts wrote into the scene's texts and what was printed.
public abstract class GameTest
{
	protected readonly StringWriter Out = new StringWriter();
	protected Game Game;

	protected GameTest()
	{
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		PlayerPrefs.FilePath = Path.GetFullPath("prefs");
		ForgetAllButPlayerPrefs();
		Cardboard.SDK = new Cardboard();
		Console.SetOut(Out);
	}

	// As a new start of the program: only what PlayerPrefs saved in its file is left.
	protected static void ForgetAllButPlayerPrefs()
	{
		SaveData.Instance.GSD = new GameSavedData();
		BowlingGlobals.CurPlayer = new PlayerData();
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
	}

	protected void Start()
	{
		Game = new Game();
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Game.Run(line);
		}
	}

	// One ball that knocks down the first n standing pins, and time for the game to go on.
	protected void Bowl(params int[] balls)
	{
		foreach (int n in balls)
		{
			Run("pins " + string.Join(" ", Game.StandingPins().Take(n)), "tap", "tap", "tap", "wait 10");
		}
	}

	// What was printed since the last call.
	protected string Said()
	{
		string s = Out.ToString();
		Out.GetStringBuilder().Clear();
		return s;
	}

	protected static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		Transform t = Host.Roots.First(g => g.name == names[0]).transform;
		foreach (string name in names.Skip(1))
		{
			t = t.Find(name);
		}
		return t.gameObject;
	}

	protected static string Text(string path)
	{
		return Find(path).GetComponent<Text>().text;
	}

	protected static bool On(string path)
	{
		return Find(path).activeSelf;
	}
}
