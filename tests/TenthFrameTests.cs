using Xunit;

// Whole games: the tenth frame's bonus balls, a second game, and the table entry of a finished game.
public class TenthFrameTests : GameTest
{
	const string Total = "ScoreCanvas/PlayerScore0/Total";

	// Nine frames of 3, 4, then the tenth frame's balls; the score view must open after the last.
	void Play(params int[] tenth)
	{
		Run("tilt", "wait 3");
		for (int frame = 1; frame < 10; frame++)
		{
			Bowl(3, 4);
		}
		Bowl(tenth);
		Assert.True(On("ScoreCanvasButton"));
	}

	[Fact]
	public void StrikeThenOpenBallsCountAndAreSaved()
	{
		Start();
		Play(10, 5, 3);

		Assert.Equal("81", Text(Total));
		Assert.Equal(81, SaveData.Instance.GSD.Players[0].score);
	}

	[Fact]
	public void TwoStrikesGiveOneMoreBallOnly()
	{
		Start();
		Play(10, 10, 5);

		Assert.Equal("88", Text(Total));
	}

	[Fact]
	public void SecondGameReadsNoBonusBallOfTheFirst()
	{
		Start();
		Play(10, 5, 3);
		Run("tilt", "wait 2");
		Said();
		Play(4, 6, 7);

		Assert.Equal("80", Text(Total));
		Assert.DoesNotContain("effect: Strike", Said());
	}

	[Fact]
	public void PerfectGameEntersTheTableOnceAndIsThereOnTheNextStart()
	{
		BowlingGlobals.CurPlayer.name = "Zoe!";
		Start();
		Run("tilt", "wait 3");
		Bowl(10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10);
		Assert.Equal("300", Text(Total));
		Assert.True(On("ScoreCanvasButton"));
		Run("tilt", "wait 2");

		ForgetAllButPlayerPrefs();
		Start();
		Run("click StartGameLeaders", "wait 2");
		Assert.Equal("Zoe!", Text("HiScoreCanvas/Background/Leader1/Name"));
		Assert.Equal("300", Text("HiScoreCanvas/Background/Leader1/Score"));
		Assert.Equal("0", Text("HiScoreCanvas/Background/Leader2/Score"));
		Assert.Equal("Zoe!", BowlingGlobals.CurPlayer.name);
	}
}
