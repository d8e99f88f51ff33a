/// <summary>
/// Returned by RecommendShot: a force vector whose direction and length make up the shot, plus its
/// source profile.
/// </summary>
public class ShotRecommendation {
    public UnityEngine.Vector3 recommendDirection;
    public ShotScanProfile selectedProfile;
    public ShotRecommendation(UnityEngine.Vector3 recommendDirection, ShotScanProfile selectedProfile) {
        this.recommendDirection = recommendDirection;
        this.selectedProfile = selectedProfile;
    }
}
