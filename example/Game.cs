// The host's part that Unity plays on the phone: builds the game's scene in code (no scene file;
// missing art is left blank), runs its frames, 60 a second, and hands it the viewer's input from
// typed commands. Physics is not rebuilt: the `pins` command says what the next ball knocks down.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each command steps whole frames through the host and then prints what the player sees. Only
/// objects made without a parent are roots; they are loaded and searched for clicks.
/// </summary>
public class Game
{
	public const int FramesPerSecond = 60;
	/// <summary>
	/// Two seconds at 60 frames a second is 120 frames, counted from the frame the ball turns
	/// active.
	/// </summary>
	const int FramesToPins = 2 * FramesPerSecond;

	readonly List<GameObject> roots = new List<GameObject>();
	readonly BowlingMain main;
	readonly GameObject[] canvases;
	readonly Image fadeImage;
	readonly Renderer gazeTarget;
	readonly List<int> nextPins = new List<int>();
	readonly HashSet<GameObject> effectsShown = new HashSet<GameObject>();
	/// <summary>
	/// -1 means no ball is rolling; from 0 up it counts frames since the release.
	/// </summary>
	int rollFrames = -1;

	public Game()
	{
		// Every Step advances script time by a fixed 1/60 s, so "wait 1.5" runs exactly 90 frames.
		Time.deltaTime = 1f / FramesPerSecond;
		main = Make("BowlingMain", null, typeof(BowlingMain)).GetComponent<BowlingMain>();

		// The leaderboard starts before the name entry, so the last player's name is loaded first.
		main.HiScoreCanvas = Make("HiScoreCanvas", null, typeof(Leaderboard));
		Transform background = Make("Background", main.HiScoreCanvas.transform).transform;
		for (int i = 1; i <= BowlingGlobals.MaxHiScorePlayers; i++)
		{
			Texts(Make("Leader" + i, background).transform, "Place", "Name", "Score");
		}
		main.MainMenuCanvas = Make("MainMenuCanvas", null);
		main.NameInputCanvas = Make("NameInputCanvas", null, typeof(InputName));
		main.NameInputCanvas.GetComponent<InputName>().letters = Texts(main.NameInputCanvas.transform, "Letter1", "Letter2", "Letter3", "Letter4");
		main.PlayCanvas = Make("PlayCanvas", null);
		main.Position = Make("Position", main.PlayCanvas.transform, typeof(Slider)).GetComponent<Slider>();
		main.Power = Make("Power", main.PlayCanvas.transform, typeof(Slider)).GetComponent<Slider>();
		main.Debug = Texts(main.PlayCanvas.transform, "Debug")[0];
		main.ScoreCanvas = Make("ScoreCanvas", null);
		for (int p = 0; p < main.PlayerScore.Length; p++)
		{
			Transform board = Make("PlayerScore" + p, main.ScoreCanvas.transform).transform;
			main.PlayerScore[p] = board.gameObject;
			Texts(board, "Name", "Total");
			for (int f = 1; f <= 10; f++)
			{
				Texts(Make("Frame" + f, board).transform, f < 10 ? new[] { "Ball1", "Ball2", "Score" } : new[] { "Ball1", "Ball2", "Ball3", "Score" });
			}
		}
		main.ScoreCanvasButton = Make("ScoreCanvasButton", null);
		main.EyeRecenterMenuCanvas = Make("EyeRecenterMenuCanvas", null);
		main.ShowPinsVFXCanvas = Make("ShowPinsVFXCanvas", null);
		main.VFXCanvas = Make("VFXCanvas", null, typeof(Canvas)).GetComponent<Canvas>();
		// This order is the order PrintScreen lists the canvases in.
		canvases = new[] { main.HiScoreCanvas, main.MainMenuCanvas, main.NameInputCanvas, main.PlayCanvas, main.ScoreCanvas, main.ScoreCanvasButton, main.EyeRecenterMenuCanvas, main.ShowPinsVFXCanvas, main.VFXCanvas.gameObject };

		main.Ball = Make("Ball", null, typeof(Rigidbody));
		// The ball stays off until the scripts release it, and Roll takes its turning on as the
		// release.
		main.Ball.SetActive(false);
		main.LaneLeft = Make("LaneLeft", null);
		main.LaneLeft.transform.localPosition = new Vector3(0.5f, 0, 0);
		main.LaneRight = Make("LaneRight", null);
		main.LaneRight.transform.localPosition = new Vector3(-0.5f, 0, 0);
		main.gameCamPos = Make("gameCamPos", null);
		for (int i = 0; i < main.Pins.Length; i++)
		{
			// Named Pin1 to Pin10 so that `pins N` and StandingPins both map to main.Pins[N - 1].
			main.Pins[i] = Make("Pin" + (i + 1), null, typeof(Rigidbody), typeof(AudioSource), typeof(BowlingPin));
		}
		// Effects are not roots: they are never loaded or searched for clicks, and only copies
		// placed under VFXCanvas get reported.
		main.Strike = Effect("Strike");
		main.Spare = Effect("Spare");
		main.Turkey = Effect("Turkey");
		main.PinNumber = Effect("PinNumber");
		Texts(main.PinNumber.transform, "Text");

		PinSweep sweep = Make("Venue", null, typeof(PinSweep), typeof(Animator)).GetComponent<PinSweep>();
		sweep.Venue = sweep.gameObject;
		sweep.PinHolder = Make("PinHolder", sweep.transform);
		sweep.SweepCol = Make("SweepCol", sweep.transform);
		sweep.Sweeper = Make("Sweeper", sweep.transform);
		Animator venue = sweep.GetComponent<Animator>();
		// Each state names the one that follows it. Idle names none and is where the venue starts.
		venue.AddState("PinSweep", 1, "LiftSweep");
		venue.AddState("LiftSweep", 1, "ResetSweep");
		venue.AddState("ResetSweep", 1, "FinalSweep");
		venue.AddState("FinalSweepReset", 1, "ResetIdle");
		venue.AddState("Idle", 1);
		venue.defaultState = "Idle";

		fade fader = Make("fade", null, typeof(fade)).GetComponent<fade>();
		fadeImage = Make("FadeImg", fader.transform, typeof(Image)).GetComponent<Image>();
		fadeImage.color = Color.black;
		fader.FadeImg = fadeImage;
		Make("Screenshot", null, typeof(TakeScreenshot));
		gazeTarget = Make("GazeTarget", null, typeof(Renderer), typeof(Button)).GetComponent<Renderer>();
		gazeTarget.transform.localPosition = new Vector3(0, 1.5f, 3);

		// Loaded only after every reference on main, the sweep and the fader is set.
		Host.Load(roots.ToArray());
		// 120 frames run before the first screen is printed.
		Wait(2);
		PrintScreen();
	}

	GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent == null)
		{
			roots.Add(g);
		}
		else
		{
			// worldPositionStays false keeps the child's local position as it was made.
			g.transform.SetParent(parent, false);
		}
		return g;
	}

	/// <summary>
	/// One Text child for each name, returned in the order of the names.
	/// </summary>
	Text[] Texts(Transform parent, params string[] names)
	{
		Text[] texts = new Text[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			texts[i] = Make(names[i], parent, typeof(Text)).GetComponent<Text>();
		}
		return texts;
	}

	// An effect prefab: an asset outside the scene, whose animation ends by deleting the copy.
	static GameObject Effect(string name)
	{
		GameObject g = new GameObject(name, typeof(SelfDest), typeof(Animator));
		Animator animator = g.GetComponent<Animator>();
		animator.AddState("Show", 1, "VFX_SelfDelete");
		animator.defaultState = "Show";
		return g;
	}

	public void Run(string line)
	{
		// A null separator list splits on any whitespace, so extra spaces give no empty words.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		try
		{
			switch (words[0])
			{
			case "tap":
				// The trigger and tilt flags are up for exactly one frame.
				Cardboard.SDK.Triggered = true;
				Step();
				Cardboard.SDK.Triggered = false;
				break;
			case "tilt":
				Cardboard.SDK.Tilted = true;
				Step();
				Cardboard.SDK.Tilted = false;
				break;
			case "click":
				if (!Click(words))
				{
					return;
				}
				Step();
				break;
			case "key":
				// A missing word throws IndexOutOfRangeException, which is reported as a bad
				// argument.
				Input.PressKey(words[1]);
				Step();
				break;
			case "pins":
				List<int> pins = new List<int>();
				for (int i = 1; i < words.Length; i++)
				{
					int n = int.Parse(words[i], CultureInfo.InvariantCulture);
					// The range check keeps main.Pins[n - 1] in Roll within the ten pins.
					if (n < 1 || n > 10)
					{
						throw new FormatException();
					}
					pins.Add(n);
				}
				// The list is replaced only after every number parses, so a bad line leaves the
				// earlier pins in place. Duplicates are kept.
				nextPins.Clear();
				nextPins.AddRange(pins);
				// No numbers means the next ball knocks nothing down.
				Console.WriteLine(pins.Count == 0 ? "the next ball is a gutter ball" : "the next ball knocks down pins " + string.Join(" ", pins));
				return;
			case "wait":
				float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
				// Capped at 600 s, which is 36000 frames.
				if (seconds < 0 || seconds > 600)
				{
					throw new FormatException();
				}
				Wait(seconds);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (tap, tilt, click METHOD [ARG], key NAME, pins N..., wait SECONDS)");
				return;
			}
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("bad argument: " + line);
			return;
		}
		// Not reached after `pins`, an unknown command, a bad argument or a click that found
		// nothing.
		PrintScreen();
	}

	// A gaze click: calls the public method on the live component that has it.
	bool Click(string[] words)
	{
		foreach (Component c in Components(roots))
		{
			MethodInfo m = c.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m == null)
			{
				continue;
			}
			ParameterInfo[] parameters = m.GetParameters();
			// At most one parameter, and the words must supply exactly that many. "click
			// SetGazedAt" without a value is a bad argument.
			if (parameters.Length != words.Length - 2 || parameters.Length > 1)
			{
				throw new FormatException();
			}
			// ChangeType turns the word into the parameter type; for example, "true" becomes a
			// bool.
			object[] args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(words[2], parameters[0].ParameterType, CultureInfo.InvariantCulture) };
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				// An exception inside the clicked method is only printed. It still counts as a
				// click, and a frame runs.
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}
		Console.WriteLine("nothing on the screen to click: " + words[1]);
		return false;
	}

	static IEnumerable<Component> Components(IEnumerable<GameObject> objects)
	{
		foreach (GameObject g in objects)
		{
			// An inactive object hides its whole subtree.
			if (!g.activeSelf)
			{
				continue;
			}
			foreach (Component c in g.GetComponents())
			{
				yield return c;
			}
			List<GameObject> children = new List<GameObject>();
			foreach (Transform t in g.transform)
			{
				children.Add(t.gameObject);
			}
			foreach (Component c in Components(children))
			{
				yield return c;
			}
		}
	}

	public void Wait(float seconds)
	{
		// Rounded to the nearest frame: 0.1 s is 6 frames, and anything under 1/120 s is none.
		for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--)
		{
			Step();
		}
	}

	void Step()
	{
		Host.Frame();
		// Runs after the host frame, so pins fall after that frame's scripts.
		Roll();
		foreach (Transform effect in main.VFXCanvas.transform)
		{
			// The set holds the object, so each effect copy is printed once, with its Text child's
			// words if it has any.
			if (effectsShown.Add(effect.gameObject))
			{
				Text text = effect.Find("Text")?.GetComponent<Text>();
				Console.WriteLine("effect: " + effect.gameObject.name + (text != null ? " " + text.text : ""));
			}
		}
	}

	// The stand-in for physics: two seconds after the ball is released it reaches the pins, the
	// pins named by `pins` tip over, the first one hit gets the collision, and the ball drops into
	// the pit below the lane.
	void Roll()
	{
		Rigidbody ball = main.Ball.GetComponent<Rigidbody>();
		if (!main.Ball.activeSelf)
		{
			rollFrames = -1;
		}
		else if (rollFrames < 0)
		{
			rollFrames = 0;
			Console.WriteLine("ball released at x " + ball.transform.localPosition.x.ToString("0.00", CultureInfo.InvariantCulture) + " with force " + ball.force.z.ToString("0", CultureInfo.InvariantCulture));
			// Cleared once logged, so the next release reports only the force applied to it.
			ball.force = new Vector3();
		}
		else if (++rollFrames == FramesToPins)
		{
			foreach (int n in nextPins)
			{
				// Tipping to 90° on x is what StandingPins counts as down.
				main.Pins[n - 1].transform.eulerAngles = new Vector3(90, 0, 0);
			}
			if (nextPins.Count > 0)
			{
				main.Pins[nextPins[0] - 1].SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, -5) });
			}
			// Each `pins` line applies to one ball only. A ball rolled without one is a gutter
			// ball.
			nextPins.Clear();
			Vector3 position = ball.transform.localPosition;
			// Drops the ball to y -3, below the lane.
			position.y = -3;
			ball.transform.localPosition = position;
		}
	}

	// The pins, 1 to 10, that still stand upright.
	public List<int> StandingPins()
	{
		List<int> standing = new List<int>();
		for (int i = 0; i < main.Pins.Length; i++)
		{
			Vector3 angles = main.Pins[i].transform.eulerAngles;
			// Exact zeros: any tilt on x or z counts as down. The result is in ascending pin
			// order.
			if (angles.x == 0 && angles.z == 0)
			{
				standing.Add(i + 1);
			}
		}
		return standing;
	}

	// What the player sees: the canvases that are on and what they show, the fade, the pins, the
	// gaze target and the VR mode.
	public void PrintScreen()
	{
		List<string> on = new List<string>();
		foreach (GameObject c in canvases)
		{
			if (c.activeSelf)
			{
				on.Add(c.name);
			}
		}
		float alpha = fadeImage.color.a;
		// Alpha 0.95 and up prints black, 0.05 and down prints clear, anything between prints
		// half.
		Console.WriteLine("on: " + string.Join(" ", on) + "; fade " + (alpha >= 0.95f ? "black" : alpha <= 0.05f ? "clear" : "half"));
		foreach (GameObject c in canvases)
		{
			if (c.activeSelf)
			{
				PrintTexts(c.transform, c.name);
			}
		}
		// Any colour other than exact green prints as red.
		Console.WriteLine("pins standing: " + string.Join(" ", StandingPins()) + "; gaze target " + (gazeTarget.material.color.Equals(Color.green) ? "green" : "red") + "; VR mode " + (Cardboard.SDK.VRModeEnabled ? "on" : "off"));
	}

	// One line for each object that holds texts or bars, empty texts left out.
	static void PrintTexts(Transform parent, string path)
	{
		List<string> shown = new List<string>();
		foreach (Transform t in parent)
		{
			Text text = t.GetComponent<Text>();
			Slider bar = t.GetComponent<Slider>();
			if (text != null && text.text != "")
			{
				shown.Add(t.gameObject.name + " " + text.text);
			}
			if (bar != null)
			{
				shown.Add(t.gameObject.name + " " + bar.normalizedValue.ToString("0.00", CultureInfo.InvariantCulture));
			}
		}
		if (shown.Count > 0)
		{
			Console.WriteLine("  " + path + ": " + string.Join(", ", shown));
		}
		// Only active children are descended into, each with its path extended by "/name".
		foreach (Transform t in parent)
		{
			if (t.gameObject.activeSelf)
			{
				PrintTexts(t, path + "/" + t.gameObject.name);
			}
		}
	}
}
