/// <summary>
/// Describes one sampled aim from RecommendShot, recording where it struck, whether it reaches a
/// pocket, and the distances used for scoring.
/// </summary>
public class ShotScanProfile {
    public UnityEngine.Vector3 direction;
    public UnityEngine.Vector3 normal;
    public UnityEngine.Vector3 impactPoint;
    public bool didTargetHitPocket;
    public float distanceFromCueballToTarget;
    public float distanceFromTargetToHole;
    public int numBounces;
    public BilliardPocket targetPocket;
    public BilliardBall targetBall;
}
