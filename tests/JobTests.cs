using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/jobs.md, through the scene and the commands of example/.
public class JobTests : GameTest
{
	/// <summary>
	/// Player one's score board, as built in the Game constructor.
	/// </summary>
	const string Board = "ScoreCanvas/PlayerScore0/";

	[Fact]
	public void StartUpFadesInToTheMenuAndWritesTheDefaultTable()
	{
		Start();

		Assert.True(On("MainMenuCanvas"));
		Assert.False(On("PlayCanvas"));
		Assert.False(On("HiScoreCanvas"));
		Assert.Equal(0, Find("fade/FadeImg").GetComponent<Image>().color.a);
		Assert.NotEqual("", PlayerPrefs.GetString("UserData1"));
	}

	[Fact]
	public void StartingAGameResetsTheBoardAndStandsThePins()
	{
		Start();
		Run("click StartGamePlay", "wait 3");
		Bowl(3);
		Run("tilt", "wait 2", "click StartGamePlay", "wait 3");

		Assert.True(On("PlayCanvas"));
		Assert.Equal("Kick", Text(Board + "Name"));
		Assert.Equal("0", Text(Board + "Total"));
		Assert.Equal("", Text(Board + "Frame1/Ball1"));
		Assert.Equal(10, Game.StandingPins().Count);
	}

	[Fact]
	public void ThreeTapsReleaseTheBallWithTheFixedAimAndPower()
	{
		Start();
		// The waits between taps move the bars off their middle. `pins` comes before the ball
		// reaches the pins.
		Run("tilt", "wait 3", "tap", "wait 0.5", "tap", "wait 0.3", "tap", "pins 1 2 3", "wait 0.1");
		float aim = Find("PlayCanvas/Position").GetComponent<Slider>().normalizedValue;
		float power = Find("PlayCanvas/Power").GetComponent<Slider>().normalizedValue;
		Run("wait 1.5");

		Assert.NotEqual(0.5f, aim);
		Assert.NotEqual(0.5f, power);
		// For power 0.5, -475 × 1.3 × 0.8 gives -494. For aim 0.25, the ball is released at x
		// 0.25.
		string force = (-475 * (power + 0.8f) * 0.8f).ToString("0", CultureInfo.InvariantCulture);
		Assert.Contains("ball released at x " + (0.5f - aim).ToString("0.00", CultureInfo.InvariantCulture) + " with force " + force, Said());
		Assert.False(On("PlayCanvas"));
		Assert.Equal(-6.5f, Find("gameCamPos").transform.localPosition.z);

		// 2.6 s after release, past the two seconds the ball takes, so the pins have fallen and
		// been scored.
		Run("wait 1");
		Assert.Equal("3", Text(Board + "Frame1/Ball1"));
		Assert.Equal("3", Text(Board + "Total"));
	}

	[Fact]
	public void EffectsShowStrikeTurkeyPinCountAndSpareThenTheGameGoesOn()
	{
		Start();
		Run("tilt", "wait 3");
		Bowl(10);
		Assert.Contains("effect: Strike", Said());
		Assert.Equal(10, Game.StandingPins().Count);
		// The third strike in a row shows Turkey.
		Bowl(10, 10);
		Assert.Contains("effect: Turkey", Said());
		Bowl(3);
		Assert.Contains("effect: PinNumber 3", Said());
		Assert.Equal(7, Game.StandingPins().Count);
		Bowl(7);
		Assert.Contains("effect: Spare", Said());
		Assert.Equal(10, Game.StandingPins().Count);
		Assert.True(On("PlayCanvas"));
	}

	[Fact]
	public void PinSweepHoldsTheStandingPinsAndFreesThemAgain()
	{
		Start();
		// Pins 1 to 4 go down. Pin5 still stands, so the sweep holds it frozen and without
		// gravity.
		Run("tilt", "wait 3", "pins 1 2 3 4", "tap", "tap", "tap", "wait 4.5");
		Rigidbody standing = Find("Pin5").GetComponent<Rigidbody>();
		Assert.Equal(RigidbodyConstraints.FreezeAll, standing.constraints);
		Assert.False(standing.useGravity);
		Assert.Equal(RigidbodyConstraints.None, Find("Pin1").GetComponent<Rigidbody>().constraints);

		Run("wait 6");
		Assert.Equal(RigidbodyConstraints.None, standing.constraints);
		Assert.True(standing.useGravity);
		string said = Said();
		int sweep = said.IndexOf("Venue plays PinSweep");
		int lift = said.IndexOf("Venue plays LiftSweep");
		int reset = said.IndexOf("Venue plays ResetSweep");
		int final = said.IndexOf("Venue plays FinalSweepReset");
		Assert.True(sweep < lift && lift < reset && reset < final && final < said.LastIndexOf("Venue plays Idle"), said);
		// 6 more after 4 makes a spare.
		Bowl(6);
		Assert.Equal("/", Text(Board + "Frame1/Ball2"));
	}

	[Fact]
	public void StrikeAndSpareBonusesAndTheTotalAfterEveryBall()
	{
		Start();
		Run("tilt", "wait 3");
		int[] balls = { 10, 7, 3, 4, 0 };
		// Strike 10; then 7 gives 10 + 7 + 7 bonus = 24; 3 closes frame 1 at 20 (30 in all); 4
		// adds 4 spare bonus + 4 = 38; 0 adds nothing.
		string[] totals = { "10", "24", "30", "38", "38" };
		for (int i = 0; i < balls.Length; i++)
		{
			Bowl(balls[i]);
			Assert.Equal(totals[i], Text(Board + "Total"));
		}

		Assert.Equal("x", Text(Board + "Frame1/Ball2"));
		Assert.Equal("20", Text(Board + "Frame1/Score"));
		Assert.Equal("/", Text(Board + "Frame2/Ball2"));
		Assert.Equal("14", Text(Board + "Frame2/Score"));
		Assert.Equal("-", Text(Board + "Frame3/Ball2"));
		Assert.Equal("4", Text(Board + "Frame3/Score"));
	}

	[Fact]
	public void LeaderboardShowsTheSavedTable()
	{
		SaveData.Instance.GSD.Players[0] = new PlayerData { name = "Anna", score = 120 };
		SaveData.Instance.SaveUserData();
		// The in-memory table is replaced, so the board must come from PlayerPrefs.
		SaveData.Instance.GSD = new GameSavedData();
		Start();
		Run("click StartGameLeaders", "wait 2");

		Assert.True(On("HiScoreCanvas"));
		Assert.Equal("1", Text("HiScoreCanvas/Background/Leader1/Place"));
		Assert.Equal("Anna", Text("HiScoreCanvas/Background/Leader1/Name"));
		Assert.Equal("120", Text("HiScoreCanvas/Background/Leader1/Score"));
		Assert.Equal("10", Text("HiScoreCanvas/Background/Leader10/Place"));
	}

	[Fact]
	public void NameEntryStepsAndWrapsLettersAndSavesTheName()
	{
		SaveData.Instance.GSD.LastPlayerToPlay.name = "~ ab";
		SaveData.Instance.SaveUserData();
		Start();
		Run("click StartGameName", "wait 2");
		Assert.True(On("NameInputCanvas"));
		Assert.Equal("~", Text("NameInputCanvas/Letter1"));

		// Letters wrap between space and tilde, and "Up" steps one code lower: "~" down gives " ",
		// " " up gives "~", and "a" up gives "`".
		Run("click LatterDown 0", "click LatterUp 1", "click LatterUp 2", "tilt", "wait 2");
		Assert.True(On("MainMenuCanvas"));
		ForgetAllButPlayerPrefs();
		SaveData.Instance.LoadUserData();
		Assert.Equal(" ~`b", SaveData.Instance.GSD.LastPlayerToPlay.name);
		// Saving the name adds no score to the table.
		Assert.Equal(0, SaveData.Instance.GSD.Players[0].score);
	}

	[Fact]
	public void TiltLeavesEachViewForTheMenuAndStartsAGameFromIt()
	{
		Start();
		Run("tilt", "wait 3");
		Assert.True(On("PlayCanvas"));
		Bowl(7);
		Run("tilt", "wait 2");
		Assert.True(On("MainMenuCanvas"));
		// Leaving a game part-way still records the 7 scored so far.
		Assert.Equal(7, SaveData.Instance.GSD.Players[0].score);

		Run("click StartGameLeaders", "wait 2", "tilt", "wait 2");
		Assert.True(On("MainMenuCanvas"));
		Run("click StartGameScores", "wait 2");
		Assert.True(On("ScoreCanvasButton"));
		Run("tilt", "wait 2");
		Assert.True(On("MainMenuCanvas"));
		Assert.False(On("ScoreCanvasButton"));
	}

	[Fact]
	public void FadeGoesToBlackAndBackCallingBackWhenEachEnds()
	{
		Start();
		int calls = 0;
		Image image = Find("fade/FadeImg").GetComponent<Image>();
		BowlingGlobals.FadeScript.StartFade(false, 1f, () => calls++);
		Run("wait 0.1");
		Assert.Equal(0, calls);
		Run("wait 1");
		Assert.Equal(1, calls);
		Assert.Equal(1, image.color.a);

		BowlingGlobals.FadeScript.StartFade(true, 1f, () => calls++);
		Run("wait 1.5");
		Assert.Equal(2, calls);
		Assert.Equal(0, image.color.a);
		BowlingGlobals.BowlingMainScript.StartFade(true, 1f, () => calls++);
		// Fading in while already clear calls back at once, with no frame run.
		Assert.Equal(3, calls);

		// Turning back before a fade ends: the newer fade takes over, ends and calls back.
		BowlingGlobals.FadeScript.StartFade(false, 1f, () => calls += 10);
		Run("wait 0.1");
		BowlingGlobals.FadeScript.StartFade(true, 1f, () => calls++);
		Run("wait 1.5");
		// The overtaken fade's callback never runs, so the count is 4, not 14.
		Assert.Equal(4, calls);
		Assert.Equal(0, image.color.a);
	}

	[Fact]
	public void F9SavesAScreenshotUnderTheNextFreeNumber()
	{
		Start();
		// Number 2 is taken, so two presses save 1 and 3.
		File.WriteAllText("screenshot2.png", "");
		Run("key f9", "key f9");

		Assert.True(File.Exists("screenshot1.png"));
		Assert.True(new FileInfo("screenshot3.png").Length > 0);
	}

	[Fact]
	public void GazeTargetTurnsGreenAndRedAndResetsItsPlace()
	{
		Start();
		Renderer target = Find("GazeTarget").GetComponent<Renderer>();
		Assert.Equal(Color.red, target.material.color);
		Run("click SetGazedAt true");
		Assert.Equal(Color.green, target.material.color);
		Run("click SetGazedAt false");
		Assert.Equal(Color.red, target.material.color);

		target.transform.localPosition = new Vector3(4, 0, 0);
		Run("click Reset", "click ToggleVRMode");
		Assert.Equal(new Vector3(0, 1.5f, 3), target.transform.localPosition);
		Assert.False(Cardboard.SDK.VRModeEnabled);
	}

	[Fact]
	public void FirstPinHitPlaysTheSoundOnceARoll()
	{
		Start();
		Run("tilt", "wait 3");
		Bowl(3);
		Find("Pin2").SendMessage("OnCollisionEnter", new Collision());
		Bowl(2);

		string said = Said();
		// The extra hit on Pin2 after the first roll plays nothing: one sound for each roll.
		Assert.Equal(2, said.Split("plays its sound").Length - 1);
		Assert.Contains("Pin1 plays its sound", said);
		Assert.Contains("Pin4 plays its sound", said);
	}
}
