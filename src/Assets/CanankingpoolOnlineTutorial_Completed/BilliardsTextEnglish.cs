/// <summary>
/// English implementation of the text interface. Fixed labels return literal strings. The composite
/// messages join PLAYER_NICE with BALL_NICE or POCKET_NICE, and those two derive a readable name
/// from the Unity object's ToString output.
/// </summary>
public class BilliardsTextEnglish : IBilliardsText {

	public string PLAYER_ONE {
		get {
			return "Player 1";
		}
	}

	public string PLAYER_TWO {
		get {
			return "Player 2";
		}
	}

	public string STRIPES {
		get {
			return "Stripes";
		}
	}

	public string SOLIDS {
		get {
			return "Solids";
		}
	}

	public string UNDECIDED {
		get {
			return "Undecided";
		}
	}

	public string PLAYER_ONE_TURN_START {
		get {
			return "GO, PLAYER 1!";
		}
	}

	public string PLAYER_TWO_TURN_START {
		get {
			return "GO, PLAYER 2!";
		}
	}

	public string PLAYER_ONE_TURN_AGAIN {
		get {
			return "PLAYER 1 SHOOTS AGAIN!";
		}
	}

	public string PLAYER_TWO_TURN_AGAIN {
		get {
			return "PLAYER 2 SHOOTS AGAIN!";
		}
	}

	public string PLAYER_ONE_BREAK {
		get {
			return "PLAYER 1 BREAKS";
		}
	}

	public string PLAYER_TWO_BREAK {
		get {
			return "PLAYER 2 BREAKS";
		}
	}

	public string PLAYER_WIN (BilliardPlayer player)
	{
		// Yields, for example, "Player 1 has won!".
		return PLAYER_NICE(player) + " has won!";
	}

	public string WIN_BY_DEFAULT (BilliardPlayer player)
	{
		return PLAYER_NICE(player) + " has won by default. Oh well!";
	}

	public string SINK_BALL (BilliardPlayer player, BilliardBall ball)
	{
		return PLAYER_NICE(player) + " has sunk the " + BALL_NICE(ball);
	}

	public string FOUL_BALL (BilliardPlayer player, BilliardBall ball)
	{
		return PLAYER_NICE(player) + " has fouled the " + BALL_NICE(ball);
	}

	public string CALLS_POCKET (BilliardPlayer player, BilliardBall ball, BilliardPocket pocket)
	{
		// For a ball component on an object named "Eight_Ball" and player ONE, this starts "Player
		// 1 calls eight ball , ". The stray space comes from BALL_NICE.
		return PLAYER_NICE(player) + " calls " + BALL_NICE(ball) + ", " + POCKET_NICE(pocket);
	}

	/// <summary>
	/// Only ONE maps to the player-one label; every other value maps to the player-two label.
	/// </summary>
	public string PLAYER_NICE(BilliardPlayer player)
	{
		if(player == BilliardPlayer.ONE) {
			return PLAYER_ONE;
		}
		return PLAYER_TWO;
	}

	public string POCKET_NICE(BilliardPocket pocket)
	{
		// Unity's ToString gives "name (Type)". Lowercasing must come before the last Replace
		// because its pattern is lowercase. The space before the stripped suffix remains at the
		// end.
		return pocket.ToString()
		.Replace("_"," ").ToLower().Replace("(billiardpocket)",string.Empty);
	}

	public string BALL_NICE(BilliardBall ball)
	{
		// "Eight_Ball (BilliardBall)" becomes "eight ball (billiardball)" and then "eight ball "
		// with a trailing space.
		return ball.ToString()
		.Replace("_"," ").ToLower().Replace("(billiardball)",string.Empty);
	}
}
