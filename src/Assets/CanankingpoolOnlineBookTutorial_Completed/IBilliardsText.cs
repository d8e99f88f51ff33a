/// <summary>
/// Supplies every player-facing string that UIManager and the game read. Fixed labels are
/// properties; win, sink, foul and called-pocket messages are methods built from the player, ball
/// and pocket.
/// </summary>
public interface IBilliardsText
{
	string PLAYER_ONE { get; }
	string PLAYER_TWO { get; }
	string STRIPES { get; }
	string SOLIDS { get; }
	string UNDECIDED { get; }

	// start of my turn
	string PLAYER_ONE_TURN_START { get; }
	string PLAYER_ONE_TURN_AGAIN { get; }
	string PLAYER_TWO_TURN_START { get; }
	string PLAYER_TWO_TURN_AGAIN { get; }

	string PLAYER_ONE_BREAK { get; }
	string PLAYER_TWO_BREAK { get; }

	/// <summary>
	/// Parameterised messages; the implementation decides how a player, ball or pocket is named.
	/// </summary>
	string PLAYER_WIN (BilliardPlayer player);
	string WIN_BY_DEFAULT(BilliardPlayer player);



	string CALLS_POCKET(BilliardPlayer player, BilliardBall ball, BilliardPocket pocket);
	string SINK_BALL(BilliardPlayer player, BilliardBall ball);
	string FOUL_BALL(BilliardPlayer player, BilliardBall ball);
}
