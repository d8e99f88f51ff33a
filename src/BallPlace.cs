/*
 * Keeps a list of balls waiting to be put back on the table and handles only the first entry at a
 * time. For a human player, Update makes that ball a trigger, moves it each frame to the cursor's
 * point on clickHitTarget clamped into the bounds of placeBallOKBreakPlane, and places it on a
 * left click. PlaceNextBallAt makes the ball solid again, drops it from the list, stops it and
 * wakes its rigidbody. When controlledByCPU is true, Update does nothing and placement is left to
 * callers of PlaceNextBallAt.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallPlace : MonoBehaviour {
    public GameObject clickHitTarget;
    public GameObject placeBallOKBreakPlane;
    public GameObject anywhereOKPlane;
    public bool controlledByCPU = false;
    /// <summary>
    /// Used as a queue whose front is index 0; the same ball can be added more than once.
    /// </summary>
    public List<BilliardBall> ballsCurrentlyBeingPlaced = new List<BilliardBall>();

    public void QueuePlaceBall(BilliardBall ball) {
        this.ballsCurrentlyBeingPlaced.Add(ball);
    }

    /// <summary>
    /// Only reads the front entry and leaves it queued; returns null when the list is empty.
    /// </summary>
    public BilliardBall GetNextBallForPlacement() {
        if (ballsCurrentlyBeingPlaced.Count > 0) {
            return ballsCurrentlyBeingPlaced[0];
        }
        return null;
    }

    public Bounds getBallOKZone() {
        return this.placeBallOKBreakPlane.GetComponent<MeshCollider>().bounds;
    }


    public void PlaceNextBallAt(Vector3 place) {
        if (ballsCurrentlyBeingPlaced.Count > 0) {
            GameObject ballBeingPlaced = ballsCurrentlyBeingPlaced[0].gameObject;
            ballBeingPlaced.transform.position = place;
            ballBeingPlaced.SetActive(true);
            ballBeingPlaced.GetComponent<SphereCollider>().isTrigger = false;
            // remove ball
            ballsCurrentlyBeingPlaced.RemoveAll(b => b.ballDesignation == ballBeingPlaced.GetComponent<BilliardBall>().ballDesignation);
            ballBeingPlaced.GetComponent<BilliardBall>().StopBall();
            ballBeingPlaced.GetComponent<Rigidbody>().WakeUp();
        }
    }

    public void QueuePlaceBalls(BilliardBall[] balls) {
        ballsCurrentlyBeingPlaced.AddRange(balls);
    }

    public void DequeueAllBalls() {
        ballsCurrentlyBeingPlaced.Clear();
    }

    public void ClearBall(BilliardBallDesignation designation) {
        ballsCurrentlyBeingPlaced.RemoveAll(b => b.ballDesignation == designation);
    }


    void Update() {
        if (ballsCurrentlyBeingPlaced.Count > 0 && !controlledByCPU) {
            GameObject ballBeingPlaced = ballsCurrentlyBeingPlaced[0].gameObject;
            // While it follows the cursor the ball is a trigger, so it passes through other balls
            // without pushing them.
            ballBeingPlaced.GetComponent<SphereCollider>().isTrigger = true;
            ballBeingPlaced.SetActive(true);

            var all = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 100f);
            // Used when the cursor ray misses clickHitTarget: the ball stays at the allowed point
            // nearest its current position.
            Vector3 targetPos = placeBallOKBreakPlane.GetComponent<Collider>().ClosestPointOnBounds(ballBeingPlaced.transform.position);
            foreach (RaycastHit hit in all) {
                if (hit.collider.gameObject == clickHitTarget) {
                    // Clamps the cursor point into the plane's axis-aligned bounds, so a cursor
                    // past the edge holds the ball at the edge; if several hits match, the last
                    // one in the array wins.
                    targetPos = placeBallOKBreakPlane.GetComponent<Collider>().ClosestPointOnBounds(hit.point);
                }
            }

            ballBeingPlaced.transform.position = targetPos;
            if (Input.GetMouseButtonDown(0)) {
                this.PlaceNextBallAt(targetPos);
            }
        }
    }
}
