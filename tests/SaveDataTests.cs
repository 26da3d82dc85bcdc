/*
 * Adds three scores to the player table, keeps only PlayerPrefs, reloads, and checks that the
 * table returns ranked by score with Cleo as the current player.
 */
using Xunit;

// The scripts keep static state (BowlingGlobals, SaveData.Instance, Cardboard.SDK): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests : GameTest
{
	[Fact]
	public void TableKeepsRankAndComesBackFromPlayerPrefs()
	{
		SaveData.Instance.AddUserToPlayerList(new PlayerData { name = "Anna", score = 120 }, true);
		SaveData.Instance.AddUserToPlayerList(new PlayerData { name = "Bert", score = 90 }, true);
		SaveData.Instance.AddUserToPlayerList(new PlayerData { name = "Cleo", score = 100 }, true);

		// Clears in-memory state so the checks below can pass only on what PlayerPrefs kept.
		ForgetAllButPlayerPrefs();
		SaveData.Instance.LoadUserData();

		PlayerData[] players = SaveData.Instance.GSD.Players;
		// Added as 120, 90, 100, the players come back as 120, 100, 90, so the order follows score
		// rather than insertion order.
		Assert.Equal(new[] { "Anna", "Cleo", "Bert", "Kick" }, new[] { players[0].name, players[1].name, players[2].name, players[3].name });
		Assert.Equal(new[] { 120, 100, 90, 0 }, new[] { players[0].score, players[1].score, players[2].score, players[3].score });
		Assert.Equal("Cleo", BowlingGlobals.CurPlayer.name);
	}
}
