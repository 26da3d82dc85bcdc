/// <summary>
/// The scene's shared state: the scripts register themselves here in Awake and Start, and the
/// current player is kept here between views.
/// </summary>
public static class BowlingGlobals
{
	// The size of the high-score table; a constant, since field initialisers size arrays with it.
	public const int MaxHiScorePlayers = 10;

	public static PlayerData CurPlayer = new PlayerData();

	public static BowlingMain BowlingMainScript;
	public static PinSweep PinSweepScript;
	public static fade FadeScript;
	public static InputName InputNameScript;
	public static Leaderboard LeaderboardScript;

	// True once a pin has played its sound in the current roll.
	public static bool PinAudioPlayed;
}
