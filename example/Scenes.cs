using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The game's two scenes, built in code and wired as Unity's scene files and inspector would hold them.
// The table is 2.54 x 1.27 m, centred on the origin, its bed's top at y = 0.
public static class Scenes {
    public const float ballRadius = 0.0325f;
    public static BilliardPlayer[] cpuPlayers = new BilliardPlayer[0];

    public static void Register() {
        Application.scenes["Menu"] = Menu;
        Application.scenes["Game"] = Game;
    }

    static void Menu() {
        new GameObject("Play button").AddComponent<sstart>();
    }

    static GameObject Box(string name, float x, float y, float z, float width, float height, float depth, bool trigger = false) {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y, z);
        MeshCollider collider = box.AddComponent<MeshCollider>();
        collider.size = new Vector3(width, height, depth);
        collider.isTrigger = trigger;
        return box;
    }

    static T Add<T>(string name) where T : Component, new() {
        return new GameObject(name).AddComponent<T>();
    }

    static void Game() {
        // screen pixel (0, 0) lies 10 cm beyond the table's lower left corner, one pixel to a millimetre
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(-1.37f, 10, -0.735f);
        camera.AddComponent<Camera>().pixelsPerUnit = 1000;

        GameObject bed = Box("Bed", 0, -0.025f, 0, 2.54f, 0.05f, 1.27f);
        Box("Head cushion", -1.32f, 0.04f, 0, 0.1f, 0.08f, 1.47f);
        Box("Foot cushion", 1.32f, 0.04f, 0, 0.1f, 0.08f, 1.47f);
        Box("Left cushion", 0, 0.04f, 0.685f, 2.54f, 0.08f, 0.1f);
        Box("Right cushion", 0, 0.04f, -0.685f, 2.54f, 0.08f, 0.1f);
        // the pockets reach into the bed, so a ball that comes to them drops before it meets the cushions
        BilliardPocket[] pockets = new[] {
            Box("HEAD_LEFT", -1.27f, 0, 0.635f, 0.16f, 0.2f, 0.16f, true), Box("CENTER_LEFT", 0, 0, 0.635f, 0.12f, 0.2f, 0.08f, true),
            Box("REAR_LEFT", 1.27f, 0, 0.635f, 0.16f, 0.2f, 0.16f, true), Box("HEAD_RIGHT", -1.27f, 0, -0.635f, 0.16f, 0.2f, 0.16f, true),
            Box("CENTER_RIGHT", 0, 0, -0.635f, 0.12f, 0.2f, 0.08f, true), Box("REAR_RIGHT", 1.27f, 0, -0.635f, 0.16f, 0.2f, 0.16f, true)
        }.Select(p => p.AddComponent<BilliardPocket>()).ToArray();
        // below the cloth, in the head area
        GameObject placingZone = Box("Placing zone", -0.925f, -0.015f, 0, 0.45f, 0.01f, 1.0f, true);

        BilliardBall[] balls = Enumerable.Range(0, 16).Select(i => {
            BilliardBall ball = Add<BilliardBall>(((BilliardBallDesignation)i).ToString());
            ball.ballDesignation = (BilliardBallDesignation)i;
            ball.gameObject.AddComponent<SphereCollider>().radius = ballRadius;
            ball.gameObject.AddComponent<Rigidbody>();
            return ball;
        }).ToArray();

        PoolCueHitMouse cueBall = balls[0].gameObject.AddComponent<PoolCueHitMouse>();
        cueBall.clickHitTarget = cueBall.gameObject;
        cueBall.clickStartPlaceIndicator = new GameObject("Drag start");
        cueBall.clickCurrentPlaceIndicator = new GameObject("Drag end");
        cueBall.interClickPlaceLine = Add<LineRenderer>("Drag line");
        cueBall.cue = new GameObject("Cue stick");
        VisualizeBallPath path = balls[0].gameObject.AddComponent<VisualizeBallPath>();
        path.ghost = new GameObject("Ghost ball");
        path.ballPathRenderer = Add<LineRenderer>("Ball path");
        path.hitBallPathRenderer = Add<LineRenderer>("Hit ball path");
        path.maxBouncesToVisualize = 3;

        // the foot spot, with the eight ball in the middle of the rack
        TriangleBallArrange rack = Add<TriangleBallArrange>("Rack");
        rack.transform.position = new Vector3(0.635f, ballRadius, 0);
        rack.balls = balls.Skip(1).Select(b => b.gameObject).ToArray();
        (rack.balls[4], rack.balls[7]) = (rack.balls[7], rack.balls[4]);

        UIManager ui = Add<UIManager>("UI");
        ui.currentPlayerIndicator = Add<Text>("Player");
        ui.currentPlayerFamilyIndicator = Add<Text>("Group");
        ui.mainGameMessage = Add<Text>("Message");
        ui.gameInfofeed = Add<Text>("Feed");
        Add<ssplay>("Menu button");

        ParticleSystemPool potEffects = Add<ParticleSystemPool>("Pot effects");
        potEffects.system = Add<ParticleSystem>("Pot effect");
        potEffects.system.gameObject.SetActive(false);
        potEffects.poolAmount = 6;

        // the controller before BallPlace, so that it sees a ball put down one frame later
        GameObject game = new GameObject("Game");
        BilliardGameController controller = game.AddComponent<BilliardGameController>();
        BallPlace ballPlace = game.AddComponent<BallPlace>();
        ballPlace.clickHitTarget = bed;
        ballPlace.placeBallOKBreakPlane = placingZone;
        ballPlace.anywhereOKPlane = bed;
        controller.balls = balls;
        controller.pockets = pockets;
        controller.cueBall = cueBall;
        controller.ballPlace = ballPlace;
        controller.uiManager = ui;
        controller.potEffects = potEffects;
        controller.cpuPlayers = cpuPlayers;
    }
}
