/*
 * Reports each ball that enters this pocket's trigger to OnBallSink subscribers, along with the
 * pocket.
 */
using UnityEngine;

public class BilliardPocket : MonoBehaviour {

	public event BallSinkEventHandler OnBallSink;

	void OnTriggerEnter (Collider other) {
		var ball = other.GetComponent<BilliardBall>();
		if(ball && OnBallSink != null) {
			OnBallSink(this, ball);
		}
	}
}
