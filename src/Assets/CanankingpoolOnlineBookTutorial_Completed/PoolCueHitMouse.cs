using UnityEngine;
using System.Linq;

public class PoolCueHitDetails {
	public Vector3 forceVector;
	public BilliardBall ballHit;

	public PoolCueHitDetails (Vector3 _forceVector, BilliardBall _ballHit)
	{
		forceVector = _forceVector;
		ballHit = _ballHit;
	}
}

/// <summary>
/// details defaults to null, so a handler may get null when the event is raised with no argument.
/// </summary>
public delegate void PoolCueHitEvent (PoolCueHitDetails details=null);

public class PoolCueHitMouse : MonoBehaviour {

	bool dragging;
	Vector3 mouseStartPos;
	public GameObject clickHitTarget;
	public GameObject clickStartPlaceIndicator;
	public GameObject clickCurrentPlaceIndicator;
	public LineRenderer interClickPlaceLine;
	public float constantHitForce=100f;
	public float maxDragMagnitude=100;
	public bool frozenForAnalysis;
	public bool canTakeShot=true;
	public bool controlledByCPU;
	public GameObject cue;

	public event PoolCueHitEvent OnTakeShot;

	/// <summary>
	/// Pushes the ball with no drag, indicators or canTakeShot check, then reports the shot like a
	/// player's.
	/// </summary>
	public void TakeShotAuto(Vector3 force)
	{
		GetComponent<Rigidbody>().WakeUp(); // just in case this thing is asleep
		GetComponent<Rigidbody>().AddForce(force);
		if(OnTakeShot != null) {
			OnTakeShot(new PoolCueHitDetails(force,
			                                 GetComponent<BilliardBall>()));
		}
	}

	void Update () {
		// 0.065 diameter halved gives 0.0325, where the cue tip rests from the ball's centre.
		var cueBallRadius = 0.065f / 2;
		var worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// detect click and start tracking
		if(Input.GetMouseButtonDown(0)
		   && !controlledByCPU) {
			// just... forget it
			if(!canTakeShot) {
				return;
			}
			RaycastHit[] hits;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// RaycastAll so the cue ball is found even when another collider lies nearer along the
			// ray.
			hits = Physics.RaycastAll(ray,100);
			// click down on the cue ball
			if(hits.Any(g => g.collider.gameObject == clickHitTarget)) {
				// start dragging
				if(!dragging) {
					// mark that we've started dragging
					dragging = true;
					// mark that this is where the click started
					mouseStartPos = Input.mousePosition;
					// with this indicator
					clickStartPlaceIndicator.transform.position = hits.First(g => g.collider.gameObject == clickHitTarget).point;
				}

			}
		}


		// while mouse button down, re-track where the end position determined by the mouse is
		if(dragging) {
			// temporarily lock out dragging if we have a frozen shot or fake-placed the mouse
			if(mouseStartPos == Input.mousePosition && !Input.GetMouseButtonUp(0)) {
				// While the pointer rests on the press point, the frame is skipped, so a
				// zero-length aim is never drawn or shot.
				return;
			}
			if(frozenForAnalysis) {
				return;
			}
			RaycastHit hitFor;
			Ray rayFor = Camera.main.ScreenPointToRay(Input.mousePosition);
			// The hit result is not checked; on a miss hitFor.point stays at the origin.
			Physics.Raycast(rayFor, out hitFor, 100);

			RaycastHit hitStart;
			Ray rayStart = Camera.main.ScreenPointToRay(mouseStartPos);
			Physics.Raycast(rayStart, out hitStart, 100);
			// aim along the cloth: the press lands on top of the ball, the drag on the table
			hitStart.point = new Vector3(hitStart.point.x, hitFor.point.y, hitStart.point.z);

			clickCurrentPlaceIndicator.transform.position = hitFor.point;
			clickStartPlaceIndicator.transform.position = hitStart.point;
			interClickPlaceLine.SetVertexCount(2);
			interClickPlaceLine.SetPosition(0,hitStart.point);
			interClickPlaceLine.SetPosition(1,hitFor.point);

			// Screen pixels from the press, capped and scaled to 0..1: 50 px with maxDragMagnitude
			// 100 gives 0.5, and 250 px gives 1.
			var drag = Mathf.Min(Vector3.Distance(Input.mousePosition,
			                                      mouseStartPos), maxDragMagnitude) / maxDragMagnitude;
			Debug.DrawLine(hitFor.point,hitStart.point);

			var forceDirection = Vector3.Normalize(hitFor.point - hitStart.point);
			// if visualizing look at the end
			if(GetComponent<VisualizeBallPath>()) {
				GetComponent<VisualizeBallPath>().forceDirection = forceDirection.normalized;
				GetComponent<VisualizeBallPath>().visualizing = true;
			}
			var ballCenterToTip = Vector3.Normalize(forceDirection) * cueBallRadius;
			// move cue
			var distanceFromBall =0.1f;
			// The cue pulls back from the tip position by up to 0.1 as the drag grows.
			cue.transform.position = transform.position + ballCenterToTip + drag * forceDirection.normalized * distanceFromBall;
			cue.transform.LookAt(transform.position);
			// released mouse button? stop dragging and then try to hit the ball
			if(Input.GetMouseButtonUp(0)) {
				// A drag under a tenth of maxDragMagnitude (10 px by default) cancels the shot.
				var threshold = 0.1f;
				// if they drag too short, cancel the shot
				if(drag < threshold) {

					// reset indicators
					clickCurrentPlaceIndicator.transform.position = Vector3.left * 100;
					clickStartPlaceIndicator.transform.position = Vector3.left * 100;
					interClickPlaceLine.SetVertexCount(0);
					// cancel drag
					dragging = false;
					return;
				}

				// actually shoot the ball with the drag proportional to the distance
				var force = (hitStart.point - hitFor.point).normalized * constantHitForce * drag;
				if(Input.GetKey(KeyCode.N)) {
					force *= 3;
				}
				// make sure it's awake
				GetComponent<Rigidbody>().WakeUp();
				GetComponent<Rigidbody>().AddForce(force);

				// add some english if we're drawing some
				if(Input.GetKey(KeyCode.G)) {
					// G and H spin the ball about opposite axes at right angles to the shot, at a
					// twentieth of the force.
					GetComponent<Rigidbody>().AddTorque(Quaternion.AngleAxis(90,Vector3.down) * force/20);
				}
				if(Input.GetKey(KeyCode.H)) {
					GetComponent<Rigidbody>().AddTorque(Quaternion.AngleAxis(90,Vector3.up) * force/20);
				}

				// trick to make sure angular velocity can never be too much for the ball to steer around the table
				GetComponent<Rigidbody>().maxAngularVelocity = 10000;
				// stop dragging and hide ghost
				dragging = false;
				if(GetComponent<VisualizeBallPath>()) {
					GetComponent<VisualizeBallPath>().visualizing = false;
				}
				cue.transform.position = transform.position + ballCenterToTip;

				// reset indicators
				clickCurrentPlaceIndicator.transform.position = Vector3.left * 100;
				clickStartPlaceIndicator.transform.position = Vector3.left * 100;
				interClickPlaceLine.SetVertexCount(0);

				// Raised after the force is added, so listeners see the ball already pushed.
				if(OnTakeShot != null) {
					OnTakeShot(new PoolCueHitDetails(force,
					                                 GetComponent<BilliardBall>()));
				}

			}
		}
	}
}
