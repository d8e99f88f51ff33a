/// <summary>
/// Names the two players; the text lookups treat any value other than ONE as player two.
/// </summary>
public enum BilliardPlayer {
	ONE, TWO
}
