/*
 * Holds the inputs for a ball placement decision: the ball to place, a ball array, a ball family
 * and the bounds that placement must stay within.
 */
using UnityEngine;

public class BallPlaceMeta {
    public BilliardBall[] balls;
    public BilliardBall billiardBall;
    public BilliardBallFamily billiardBallFamily;
    public Bounds OKPlaceBounds;
    public BallPlaceMeta(BilliardBall billiardBall, BilliardBall[] balls, BilliardBallFamily billiardBallFamily, Bounds okPlaceBounds) {
        this.billiardBall = billiardBall;
        this.balls = balls;
        this.billiardBallFamily = billiardBallFamily;
        this.OKPlaceBounds = okPlaceBounds;
    }
}
