using UnityEngine;

public class TriangleBallArrange : MonoBehaviour {

	public GameObject[] balls;
	public float arrangementAngle;
	float ballDiameter=0.065f;
	public bool randomizeOrientation=true;

	public void ArrangeBalls(Vector3 startPosition, float angle)
	{
		var row = 0f;
		var col = 0f;

		for(var i=0;i<balls.Length;i++) {
			var ball = balls[i];

			// derived from solving a system of 3 equations and 3 vars
			var z = row * ballDiameter - (ballDiameter/2) * col;
			var x = col * ballDiameter;
			ball.transform.position = startPosition +
				new Vector3(x,0,z);
			// Turning about the start position turns the whole rack by arrangementAngle.
			ball.transform.RotateAround(startPosition,Vector3.up,arrangementAngle);

			// prime row/col counter
			row++;
			if(row > col) {
				row=0;
				col++;
			}

			// random orientation for roll
			ball.transform.rotation = Random.rotation;
			// wake up ball because they've been getting shuffled about and may be asleep
			ball.SetActive(true);
			// Stopped, then put to sleep, so the rack stays still until something hits it.
			ball.GetComponent<BilliardBall>().StopBall();
			ball.GetComponent<Rigidbody>().Sleep();
		}
	}

	public void ArrangeBalls()
	{
		ArrangeBalls(
			transform.position,
			arrangementAngle);
	}

	void Start () {
		ArrangeBalls();
	}
}
