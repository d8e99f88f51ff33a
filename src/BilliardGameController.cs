/*
 * Keeps the 8-ball game's phase machine: Start subscribes to the pockets and the cue ball and
 * queues the cue ball for the break, and each Update acts on the current phase. Placement ends
 * when BallPlace has no ball left, ShotTaken moves to a rolling phase and clears pottedThisShot,
 * and BallSunk fills it. JudgeShot runs once every ball on the table sleeps, and either gives the
 * turn back through NextShot or hands it over through CHANGE_TURNS, which the next Update acts on.
 * families, currentlyPlaying and pottedThisShot are the state these steps share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Runs the 8-ball game: placing the cue ball, the shots of the players and the CPU, and judging each shot once the balls are at rest.
public class BilliardGameController : MonoBehaviour {
    public BilliardBall[] balls;
    public BilliardPocket[] pockets;
    public PoolCueHitMouse cueBall;
    public BallPlace ballPlace;
    public UIManager uiManager;
    public ParticleSystemPool potEffects;
    public BilliardPlayer[] cpuPlayers = new BilliardPlayer[0];
    public float skillLevel = 1;
    public float messageDuration = 3;

    public BilliardGamePhase phase = BilliardGamePhase.NOT_STARTED;
    public BilliardPlayer currentlyPlaying = BilliardPlayer.ONE;
    /// <summary>
    /// Indexed by the player cast to int; JudgeShot's 1 - shooter and shooter == 0 need those
    /// values to be 0 and 1.
    /// </summary>
    public BilliardBallFamily[] families = { BilliardBallFamily.UNDECIDED, BilliardBallFamily.UNDECIDED };

    IBilliardAI ai = new BilliardAIBasic();
    IBilliardsText text = new BilliardsTextEnglish();
    List<BilliardBall> pottedThisShot = new List<BilliardBall>();

    void Start() {
        foreach (BilliardPocket pocket in this.pockets) {
            pocket.OnBallSink += this.BallSunk;
        }
        this.cueBall.OnTakeShot += this.ShotTaken;
        this.phase = BilliardGamePhase.SET_UP;
        this.cueBall.canTakeShot = false;
        // The cue ball is taken off the table before NextShot runs, so that NextShot queues it for
        // placement instead of going straight to SHOOTING.
        this.cueBall.gameObject.SetActive(false);
        this.NextShot(BilliardGamePhase.PLACING_CUE_BALL_FOR_BREAK);
        this.uiManager.ShowMainMessage(this.text.PLAYER_ONE_BREAK, this.messageDuration);
        this.UpdateIndicators();
    }

    void Update() {
        bool cpu = this.cpuPlayers.Contains(this.currentlyPlaying);
        switch (this.phase) {
            case BilliardGamePhase.PLACING_CUE_BALL_FOR_BREAK:
            case BilliardGamePhase.PLACING_BALLS:
                // Set every frame, because the player may have changed since the last frame.
                this.ballPlace.controlledByCPU = cpu;
                this.cueBall.controlledByCPU = cpu;
                BilliardBall next = this.ballPlace.GetNextBallForPlacement();
                if (next == null) {
                    // the frame after the ball went down, so that its click does not start a drag
                    this.phase = this.phase == BilliardGamePhase.PLACING_BALLS ? BilliardGamePhase.SHOOTING : BilliardGamePhase.BREAK_SHOT;
                    this.cueBall.canTakeShot = true;
                } else if (cpu) {
                    BallPlaceMeta meta = new BallPlaceMeta(next, this.balls, this.families[(int)this.currentlyPlaying], this.ballPlace.getBallOKZone());
                    this.ballPlace.PlaceNextBallAt(this.ai.BallPlaceRecommend(meta));
                }
                break;
            case BilliardGamePhase.BREAK_SHOT:
            case BilliardGamePhase.SHOOTING:
                if (cpu) {
                    this.ShootForCPU();
                }
                break;
            case BilliardGamePhase.BALLS_ROLLING:
            case BilliardGamePhase.BALLS_ROLLING_FOR_BREAK:
                // Potted balls are inactive and are left out, so the shot is judged once the balls
                // still on the table have all stopped.
                if (this.balls.All(b => !b.gameObject.activeSelf || b.GetComponent<Rigidbody>().IsSleeping())) {
                    this.JudgeShot();
                }
                break;
            case BilliardGamePhase.CHANGE_TURNS:
                this.currentlyPlaying = this.Opponent();
                this.uiManager.ShowMainMessage(this.currentlyPlaying == BilliardPlayer.ONE ? this.text.PLAYER_ONE_TURN_START : this.text.PLAYER_TWO_TURN_START, this.messageDuration);
                this.NextShot(BilliardGamePhase.PLACING_BALLS);
                this.UpdateIndicators();
                break;
        }
    }

    void ShootForCPU() {
        BilliardBall[] onTable = this.balls.Where(b => b.gameObject.activeSelf).ToArray();
        ShotRecommendation shot = this.ai.RecommendShot(new ShotTakeMetaAI(onTable, this.currentlyPlaying, this.families[(int)this.currentlyPlaying], this.phase, this.skillLevel));
        // A pocket is announced only when the recommendation names one.
        if (shot.selectedProfile.targetPocket) {
            this.uiManager.ShowMainMessage(this.text.CALLS_POCKET(this.currentlyPlaying, shot.selectedProfile.targetBall, shot.selectedProfile.targetPocket), this.messageDuration);
        }
        this.cueBall.TakeShotAuto(shot.recommendDirection);
    }

    void ShotTaken(PoolCueHitDetails details) {
        this.phase = this.phase == BilliardGamePhase.BREAK_SHOT ? BilliardGamePhase.BALLS_ROLLING_FOR_BREAK : BilliardGamePhase.BALLS_ROLLING;
        this.cueBall.canTakeShot = false;
        this.pottedThisShot.Clear();
    }

    void BallSunk(BilliardPocket pocket, BilliardBall ball) {
        // The ball is deactivated at once, so that Update's rest check and JudgeShot treat it as
        // off the table.
        ball.StopBall();
        ball.gameObject.SetActive(false);
        this.pottedThisShot.Add(ball);
        bool foul = ball.ballDesignation == BilliardBallDesignation.CUE_BALL;
        this.uiManager.GameInfoLog(foul ? this.text.FOUL_BALL(this.currentlyPlaying, ball) : this.text.SINK_BALL(this.currentlyPlaying, ball));
        this.potEffects.DrawEffectAtWorldCoordinates(pocket.transform.position);
    }

    void JudgeShot() {
        int shooter = (int)this.currentlyPlaying;
        // Potting the cue ball is the only foul judged here.
        bool foul = this.pottedThisShot.Any(b => b.ballDesignation == BilliardBallDesignation.CUE_BALL);
        if (this.pottedThisShot.Any(b => b.ballDesignation == BilliardBallDesignation.EIGHT_BALL)) {
            // Winning needs a group assigned and none of its balls left, so potting the eight ball
            // on the break, with the groups still undecided, gives the game to the opponent.
            bool cleared = this.families[shooter] != BilliardBallFamily.UNDECIDED
                && !this.balls.Any(b => b.gameObject.activeSelf && b.ballFamily == this.families[shooter]);
            this.uiManager.ShowMainMessage(cleared && !foul ? this.text.PLAYER_WIN(this.currentlyPlaying) : this.text.WIN_BY_DEFAULT(this.Opponent()), this.messageDuration);
            this.phase = BilliardGamePhase.GAME_COMPETE;
            return;
        }
        // The first potted ball that is not SPECIAL settles the groups when the shooter has none
        // yet, even on a foul: a SOLIDS ball gives the shooter SOLIDS and the opponent STRIPES,
        // and any other family gives the opponent SOLIDS.
        BilliardBall firstObjectBall = this.pottedThisShot.FirstOrDefault(b => b.ballFamily != BilliardBallFamily.SPECIAL);
        if (firstObjectBall && this.families[shooter] == BilliardBallFamily.UNDECIDED) {
            this.families[shooter] = firstObjectBall.ballFamily;
            this.families[1 - shooter] = firstObjectBall.ballFamily == BilliardBallFamily.SOLIDS ? BilliardBallFamily.STRIPES : BilliardBallFamily.SOLIDS;
        }
        // The turn goes on only without a foul and with a ball of the shooter's group potted, and
        // that includes the ball that just settled the groups.
        if (!foul && this.pottedThisShot.Any(b => b.ballFamily == this.families[shooter])) {
            this.uiManager.ShowMainMessage(shooter == 0 ? this.text.PLAYER_ONE_TURN_AGAIN : this.text.PLAYER_TWO_TURN_AGAIN, this.messageDuration);
            this.NextShot(BilliardGamePhase.PLACING_BALLS);
            this.UpdateIndicators();
        } else {
            this.phase = BilliardGamePhase.CHANGE_TURNS;
        }
    }

    // shoot from where the cue ball stands, or place it first when it is off the table
    void NextShot(BilliardGamePhase placingPhase) {
        // An active cue ball is shot from where it rests; otherwise it is queued with BallPlace,
        // and placingPhase says which placing phase Update runs.
        if (this.cueBall.gameObject.activeSelf) {
            this.phase = BilliardGamePhase.SHOOTING;
            this.cueBall.canTakeShot = true;
        } else {
            this.ballPlace.QueuePlaceBall(this.cueBall.GetComponent<BilliardBall>());
            this.phase = placingPhase;
        }
    }

    BilliardPlayer Opponent() {
        return this.currentlyPlaying == BilliardPlayer.ONE ? BilliardPlayer.TWO : BilliardPlayer.ONE;
    }

    void UpdateIndicators() {
        this.uiManager.UpdateCurrentPlayerIndicator(this.currentlyPlaying, this.cpuPlayers.Contains(this.currentlyPlaying));
        this.uiManager.UpdateCurrentFamilyTargetIndicator(this.families[(int)this.currentlyPlaying]);
    }
}
