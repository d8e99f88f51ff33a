/// <summary>
/// Carries the inputs to RecommendShot. These are the balls to search, which must include the cue
/// ball, the current player and their ball family, and the phase, where a break shot gets extra
/// force. They also include the skill level, which defaults to 1 and sets how many aims are sampled
/// and how far apart.
/// </summary>
public class ShotTakeMetaAI {
    public float skillLevel;
    public BilliardBall[] ballsInPlay;
    public BilliardGamePhase phase;
    public BilliardPlayer currentlyPlaying;
    public BilliardBallFamily assignedToCurrent;

    public ShotTakeMetaAI(BilliardBall[] _ballsInPlay, BilliardPlayer _currentlyPlaying, BilliardBallFamily _assignedToCurrent, BilliardGamePhase _phase, float _skillLevel = 1) {
        this.ballsInPlay = _ballsInPlay;
        this.currentlyPlaying = _currentlyPlaying;
        this.assignedToCurrent = _assignedToCurrent;
        this.skillLevel = _skillLevel;
        this.phase = _phase;
    }
}
