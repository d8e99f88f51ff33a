using System.Linq;

public class BilliardRules {

    // the balls that the player may aim at: their group, the eight ball once it is cleared, any but the cue and eight balls while undecided
    public static BilliardBall[] GetTargetBallsForCurrentPlayer(BilliardBall[] balls, BilliardBallFamily family) {
        if (family == BilliardBallFamily.UNDECIDED) {
            return balls.Where(b => b.ballFamily != BilliardBallFamily.SPECIAL).ToArray();
        }
        BilliardBall[] ofFamily = balls.Where(b => b.ballFamily == family).ToArray();
        if (ofFamily.Length > 0) {
            return ofFamily;
        }
        return balls.Where(b => b.ballDesignation == BilliardBallDesignation.EIGHT_BALL).ToArray();
    }
}
