/*
 * Defines the cue ball and fifteen numbered balls, their family groups and a per-ball component.
 * The family is computed from the designation on each read, not stored. StopBall zeroes both
 * linear and angular velocity, and TriangleBallArrange calls it before putting each racked ball to
 * sleep.
 */
using UnityEngine;

public enum BilliardBallDesignation {
	CUE_BALL, ONE_BALL,TWO_BALL, THREE_BALL, FOUR_BALL, FIVE_BALL, SIX_BALL, SEVEN_BALL, EIGHT_BALL, NINE_BALL, TEN_BALL, ELEVEN_BALL, TWELVE_BALL, THIRTEEN_BALL, FOURTEEN_BALL, FIFTEEN_BALL
}

public enum BilliardBallFamily {
	STRIPES,SOLIDS,UNDECIDED,SPECIAL
}

public delegate void BallSinkEventHandler (BilliardPocket pocket, BilliardBall ball);

public class BilliardBall : MonoBehaviour {
	public BilliardBallDesignation ballDesignation;

	public BilliardBallFamily ballFamily {
		get {
			if(ballDesignation == BilliardBallDesignation.CUE_BALL || ballDesignation == BilliardBallDesignation.EIGHT_BALL) {
				return BilliardBallFamily.SPECIAL;
			}
			// Relies on enum declaration order: SEVEN_BALL sorts before EIGHT_BALL and gives
			// SOLIDS, NINE_BALL sorts after and gives STRIPES. UNDECIDED is never returned here.
			return ballDesignation < BilliardBallDesignation.EIGHT_BALL ? BilliardBallFamily.SOLIDS : BilliardBallFamily.STRIPES;
		}
	}

	public void StopBall () {
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}
}
