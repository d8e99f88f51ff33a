using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Phase = BilliardGamePhase;
using Ball = BilliardBallDesignation;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scenes, driven frame by frame through the mouse as a player would, or through the CPU.
public class GameTests {
    /// <summary>
    /// Scenes.Game reads cpuPlayers while it wires the controller, so they are set before loading.
    /// Clearing mouseHeld keeps an earlier test's press out of the new scene.
    /// </summary>
    static BilliardGameController Load(params BilliardPlayer[] cpu) {
        Scenes.cpuPlayers = cpu;
        Scenes.Register();
        Input.mouseHeld = false;
        Application.LoadLevel("Game");
        Application.Frame();
        return Object.FindObjectOfType<BilliardGameController>();
    }

    static void Frames(int count) {
        for (int i = 0; i < count; i++) Application.Frame();
    }

    /// <summary>
    /// Takes a point on the bed's top. With one pixel to a millimetre and pixel (0, 0) at (-1.37,
    /// -0.735), Mouse(-0.9, 0) gives pixel (470, 735).
    /// </summary>
    static void Mouse(float x, float z) {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
    }

    static void Press(float x, float z) {
        Mouse(x, z);
        Input.mouseHeld = true;
        Frames(1);
    }

    /// <summary>
    /// The controller runs before BallPlace, so it only sees a ball the click put down on the
    /// second frame.
    /// </summary>
    static void Click(float x, float z) {
        Press(x, z);
        Input.mouseHeld = false;
        Frames(2);
    }

    /// <summary>
    /// The keys are down only on the release frame, and clearing them keeps them out of later
    /// frames.
    /// </summary>
    static void Drag(float x1, float z1, float x2, float z2, params KeyCode[] keys) {
        Press(x1, z1);
        Mouse(x2, z2);
        Frames(1);
        Input.keys.UnionWith(keys);
        Input.mouseHeld = false;
        Frames(1);
        Input.keys.Clear();
    }

    // a slow shot, the given balls rolled into the rear left pocket, judged at rest
    static void Shot(BilliardGameController game, params Ball[] sunk) {
        game.cueBall.TakeShotAuto(new Vector3(0, 0, -10));
        foreach (Ball designation in sunk) {
            // Each ball starts 5 cm from the rear left pocket's centre (1.27, 0.635) on both axes
            // and is pushed along that diagonal, one frame apart.
            game.balls[(int)designation].transform.position = new Vector3(1.22f, Scenes.ballRadius, 0.585f);
            game.balls[(int)designation].GetComponent<Rigidbody>().AddForce(new Vector3(10, 0, 10));
            Frames(1);
        }
        // Waits out the rolling and turn-changing phases until the shot is judged. The 2000-frame
        // cap stops a ball that never settles from hanging the test.
        for (int i = 0; i < 2000 && game.phase is Phase.BALLS_ROLLING or Phase.BALLS_ROLLING_FOR_BREAK or Phase.CHANGE_TURNS; i++) Frames(1);
    }

    [Fact]
    public void MenuShowsTheLoadedAdAndLoadsTheGameAndBack() {
        Scenes.Register();
        Application.LoadLevel("Menu");
        Frames(1);
        Assert.True(GoogleMobileAd.IsInterstitialReady);
        Object.FindObjectOfType<sstart>().bssstart("Game");
        Assert.False(GoogleMobileAd.IsInterstitialReady);
        Frames(1);
        Assert.NotNull(Object.FindObjectOfType<BilliardGameController>());
        Object.FindObjectOfType<ssplay>().bssstart("Menu");
        Frames(1);
        Assert.NotNull(Object.FindObjectOfType<sstart>());
    }

    [Fact]
    public void RackStandsTheObjectBallsInAStoppedTriangleAtTheFootSpot() {
        BilliardBall[] rack = Load().balls.Skip(1).ToArray();
        // Grouped by x to the millimetre, the rows hold 1 to 5 balls, with the apex on the foot
        // spot at x = 0.635.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, rack.GroupBy(b => Math.Round(b.transform.position.x, 3)).OrderBy(g => g.Key).Select(g => g.Count()));
        Assert.Equal(0.635f, rack.Min(b => b.transform.position.x), 3);
        Assert.All(rack, b => Assert.True(b.GetComponent<Rigidbody>().IsSleeping() && b.GetComponent<Rigidbody>().velocity == Vector3.zero));
    }

    [Fact]
    public void TargetsAreTheGroupAnyObjectBallWhileUndecidedAndTheEightOnceCleared() {
        BilliardBall[] balls = new[] { Ball.CUE_BALL, Ball.TWO_BALL, Ball.EIGHT_BALL, Ball.TEN_BALL }.Select(d => {
            BilliardBall ball = new GameObject(d.ToString()).AddComponent<BilliardBall>();
            ball.ballDesignation = d;
            return ball;
        }).ToArray();
        Assert.Equal(new[] { balls[1] }, BilliardRules.GetTargetBallsForCurrentPlayer(balls, BilliardBallFamily.SOLIDS));
        Assert.Equal(new[] { balls[1], balls[3] }, BilliardRules.GetTargetBallsForCurrentPlayer(balls, BilliardBallFamily.UNDECIDED));
        // Take(3) leaves out the ten ball, the only stripe, so the eight ball becomes the only
        // target.
        Assert.Equal(new[] { balls[2] }, BilliardRules.GetTargetBallsForCurrentPlayer(balls.Take(3).ToArray(), BilliardBallFamily.STRIPES));
    }

    [Fact]
    public void BallRolledIntoAPocketIsSunkThereWithAnEffect() {
        BilliardGameController game = Load();
        BilliardBall ball = game.balls[(int)Ball.ONE_BALL];
        BilliardPocket sunkIn = null;
        // Each handler records its pocket only for this ball, so sunkIn ends up as the pocket
        // where it dropped.
        foreach (BilliardPocket pocket in game.pockets) pocket.OnBallSink += (p, b) => sunkIn = b == ball ? p : sunkIn;
        // The ball starts 0.37 m short of the rear left pocket on both axes and is pushed straight
        // at it.
        ball.transform.position = new Vector3(0.9f, Scenes.ballRadius, 0.265f);
        ball.GetComponent<Rigidbody>().AddForce(new Vector3(50, 0, 50));
        Frames(50);
        Assert.Equal("REAR_LEFT", sunkIn.name);
        Assert.False(ball.gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), s => s.IsAlive() && s.transform.position == sunkIn.transform.position);
    }

    [Fact]
    public void PlayerPlacesTheCueBallInsideTheZoneWithAClick() {
        BilliardGameController game = Load();
        Transform cueBall = game.cueBall.transform;
        // The zone spans x -1.15 to -0.7 and z -0.5 to 0.5, so a pointer at (0, 0.6) holds the
        // ball at the zone's nearest corner.
        Mouse(0, 0.6f);
        Frames(1);
        Assert.Equal(new Vector3(-0.7f, cueBall.position.y, 0.5f), cueBall.position);
        Mouse(5, 0);
        Frames(1);
        Assert.Equal(new Vector3(-0.7f, cueBall.position.y, 0.5f), cueBall.position);
        Click(-0.9f, 0.2f);
        Assert.Equal(Phase.BREAK_SHOT, game.phase);
        Assert.Equal(new Vector3(-0.9f, cueBall.position.y, 0.2f), cueBall.position);
        Assert.InRange(cueBall.position.y, Scenes.ballRadius, Scenes.ballRadius + 0.001f);
        Mouse(-0.8f, 0.2f);
        Frames(1);
        Assert.False(game.cueBall.GetComponent<VisualizeBallPath>().visualizing);
    }

    [Fact]
    public void CPUPlacesTheCueBallInsideTheZone() {
        BilliardGameController game = Load(BilliardPlayer.ONE);
        Bounds zone = game.ballPlace.getBallOKZone();
        Vector3 at = game.cueBall.transform.position;
        Assert.True(game.cueBall.gameObject.activeSelf);
        Assert.InRange(at.x, zone.min.x, zone.max.x);
        Assert.InRange(at.z, zone.min.z, zone.max.z);
    }

    [Fact]
    public void DragShootsAgainstTheDragInProportionUnlessTooShort() {
        BilliardGameController game = Load();
        Click(-0.9f, 0);
        game.cueBall.gameObject.components.RemoveAll(c => c is VisualizeBallPath);
        // Clicks without a drag don't shoot, and a 5 mm drag is too short, so the break shot is
        // still to come.
        Click(-0.9f, 0);
        Click(-0.95f, 0);
        Drag(-0.9f, 0, -0.905f, 0);
        Assert.Equal(Phase.BREAK_SHOT, game.phase);
        Drag(-0.9f, 0, -0.95f, 0, KeyCode.N, KeyCode.G);
        Rigidbody body = game.cueBall.GetComponent<Rigidbody>();
        Assert.Equal(Phase.BALLS_ROLLING_FOR_BREAK, game.phase);
        Assert.InRange(body.velocity.x, 2.9f, 3); // 3 x 100 x half the drag, for a step
        Assert.Equal(0, body.velocity.z, 3);
        Assert.NotEqual(Vector3.zero, body.angularVelocity);
    }

    [Fact]
    public void DragPreviewsTheBouncesTheGhostAndTheHitBallsLine() {
        BilliardGameController game = Load();
        VisualizeBallPath path = game.cueBall.GetComponent<VisualizeBallPath>();
        Click(-0.9f, 0);
        // Drawing back along z = 0 aims at the apex ball, centred at x = 0.635, so the ghost stops
        // one diameter before it, where the path ends.
        Press(-0.9f, 0);
        Mouse(-1.0f, 0);
        Frames(1);
        Assert.Equal(0.635f - 2 * Scenes.ballRadius, path.ghost.transform.position.x, 3);
        Assert.Equal(2, path.ballPathRenderer.points.Length);
        Assert.True(path.hitBallPathRenderer.points[1].x > path.hitBallPathRenderer.points[0].x);
        // Aiming along (0.05, 0.2), the path's centre bounces one radius inside the left cushion's
        // face at z = 0.635, then one radius inside the right one at z = -0.635.
        Mouse(-0.95f, -0.2f);
        Frames(1);
        Assert.Equal(0.635f - Scenes.ballRadius, path.ballPathRenderer.points[1].z, 3);
        Assert.Equal(Scenes.ballRadius - 0.635f, path.ballPathRenderer.points[2].z, 3);
    }

    [Fact]
    public void CPUCallsThePocketAndShoots() {
        BilliardGameController game = Load();
        Click(-0.9f, 0);
        foreach (BilliardBall ball in game.balls.Skip(2)) ball.gameObject.SetActive(false);
        // (0.9597, 0.2808) is the unit direction from the cue ball at (-0.9, 0) to the rear left
        // pocket at (1.27, 0.635), so the one ball lies 1.5 m along a straight shot into it.
        game.balls[(int)Ball.ONE_BALL].transform.position = new Vector3(-0.9f + 1.5f * 0.9597f, Scenes.ballRadius, 1.5f * 0.2808f);
        // Once made a CPU after loading, player one calls the pocket and shoots on the next frame.
        game.cpuPlayers = new[] { BilliardPlayer.ONE };
        Frames(1);
        Assert.Equal("Player 1 calls one ball , rear left ", game.uiManager.mainGameMessage.text);
        Assert.Equal(Phase.BALLS_ROLLING_FOR_BREAK, game.phase);
        Assert.True(game.cueBall.GetComponent<Rigidbody>().velocity.magnitude > 1);
    }

    [Fact]
    public void JudgingGivesGroupsTurnsFoulsAndTheGame() {
        BilliardGameController game = Load();
        Click(-0.9f, 0);
        // Sinking the nine, a stripe, on the break gives player one stripes and another turn.
        // Sinking the cue ball next hands player two the cue ball to place.
        Shot(game, Ball.NINE_BALL);
        Assert.Equal(new[] { BilliardBallFamily.STRIPES, BilliardBallFamily.SOLIDS }, game.families);
        Assert.Equal((BilliardPlayer.ONE, Phase.SHOOTING), (game.currentlyPlaying, game.phase));
        Shot(game, Ball.CUE_BALL);
        Assert.Equal((BilliardPlayer.TWO, Phase.PLACING_BALLS), (game.currentlyPlaying, game.phase));
        Assert.Equal(game.balls[0], game.ballPlace.GetNextBallForPlacement());
        Click(-0.9f, 0);
        Shot(game, Ball.EIGHT_BALL);
        Assert.Equal(Phase.GAME_COMPETE, game.phase);
        Assert.Equal("Player 1 has won by default. Oh well!", game.uiManager.mainGameMessage.text);

        game = Load();
        Click(-0.9f, 0);
        // With the two to seven balls gone, the one is player one's last solid, so sinking the
        // eight afterwards wins.
        foreach (BilliardBall ball in game.balls.Skip(2).Take(6)) ball.gameObject.SetActive(false);
        Shot(game, Ball.ONE_BALL);
        Shot(game, Ball.EIGHT_BALL);
        Assert.Equal("Player 1 has won!", game.uiManager.mainGameMessage.text);
    }

    [Fact]
    public void MessagesShowTheTurnTheGroupAndTheLastFivePotsAndExpire() {
        BilliardGameController game = Load(BilliardPlayer.TWO);
        UIManager ui = game.uiManager;
        Assert.Equal(("Player 1", "Undecided", "PLAYER 1 BREAKS"), (ui.currentPlayerIndicator.text, ui.currentPlayerFamilyIndicator.text, ui.mainGameMessage.text));
        Frames(200);
        Assert.Equal("", ui.mainGameMessage.text);
        Click(-0.9f, 0);
        // Six solids, sunk one per frame, leave five feed lines, newest first.
        Shot(game, Ball.TWO_BALL, Ball.THREE_BALL, Ball.FOUR_BALL, Ball.FIVE_BALL, Ball.SIX_BALL, Ball.SEVEN_BALL);
        Assert.Equal(5, ui.gameInfofeed.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.StartsWith("Player 1 has sunk the seven ball", ui.gameInfofeed.text);
        Assert.Equal(("Solids", "PLAYER 1 SHOOTS AGAIN!"), (ui.currentPlayerFamilyIndicator.text, ui.mainGameMessage.text));
        Shot(game);
        Assert.Equal(("Player 2 (CPU)", "Stripes", "GO, PLAYER 2!"), (ui.currentPlayerIndicator.text, ui.currentPlayerFamilyIndicator.text, ui.mainGameMessage.text));
    }
}
