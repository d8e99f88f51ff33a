using UnityEngine;

public class VisualizeBallPath : MonoBehaviour {

	public GameObject ghost;

	public bool visualizing;
	public Vector3 forceDirection;

	// 3d line to show player the full expected ball path
	public LineRenderer ballPathRenderer;
	// 3d cosmetic target line to show which ball the shooter will hit
	public LineRenderer hitBallPathRenderer;

	// how many bounces to run through the physics sim
	public int maxBouncesToVisualize;

	void Update () {
		var ballRadius = 0.065f / 2;

		if(visualizing) {
			var bounces = 0;
			var shouldKeepPainting = true;

			// The path runs against forceDirection, the same way the shot's force points.
			var bounceVector = -forceDirection;
			var noHitPosition = transform.position;

			ghost.SetActive(true);

			ballPathRenderer.SetVertexCount(1);
			ballPathRenderer.SetPosition(0,transform.position);

			// paint until you reach the limit of bounces
			while(shouldKeepPainting && bounces <= maxBouncesToVisualize ) {
				RaycastHit hit;
				var ray = new Ray(noHitPosition, bounceVector);

				// Cast with the ball's radius, so the hit point is where the ball's centre would
				// be on contact; the range is 10.
				Physics.SphereCast(ray,ballRadius,out hit,10f);
				// simulate where the ball would be when it hits
				var hitPoint = noHitPosition + bounceVector.normalized * hit.distance;
				// reflect the vector off the thing it hit
				var bounceOff = Vector3.Reflect(bounceVector,hit.normal);

				// no hit? fucking crazy.
				if(!hit.collider) {
					// On a miss the ghost is not moved and the path keeps the points drawn so far.
					return;
				}

				// are we done screwing around? (i.e. did we hit a ball?)
				shouldKeepPainting = !hit.collider.GetComponent<Rigidbody>();
				if(hit.collider.GetComponent<Rigidbody>()) {
					var reverseDir = -hit.normal;
					hitBallPathRenderer.SetVertexCount(2);
					hitBallPathRenderer.SetPosition(0,hitPoint);
					// A 0.5 long line along the reversed normal, the way the struck ball is
					// pushed.
					hitBallPathRenderer.SetPosition(1,hitPoint + reverseDir.normalized * 0.5f);
				}

				// stuff vector positions and bounce counter and increment bounce counter
				bounces++;
				ballPathRenderer.SetVertexCount(bounces+1);
				ballPathRenderer.SetPosition(bounces,hitPoint);

				// prime values for next iteration
				noHitPosition = hitPoint;
				bounceVector = bounceOff;
			}

			// The ghost shows the cue ball at its last contact.
			ghost.transform.position = noHitPosition;

		} else {
			ghost.SetActive(false);
			// clear out vector line points
			ballPathRenderer.SetVertexCount(0);
			hitBallPathRenderer.SetVertexCount(0);
		}
	}
}
