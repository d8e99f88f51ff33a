// Does Unity's part for the game in a terminal: loads the scenes, runs the frames, moves the mouse as
// the commands on standard input say, and prints what the screen would show.
// Arguments: the players that the CPU plays (2, or 1 2). Commands: press NAME | click X Y | drag X1 Y1 X2 Y2 [KEYS]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Plays the game in a terminal: arguments pick the CPU players ("1" gives ONE, anything else TWO),
// each input command becomes mouse and key state over one or more calls of Frame, and
// RunUntilPlayerActs then steps frames until a human must act. Frame prints a UI text or the
// resting ball layout only when it differs from what shown and tableShown last held.
Scenes.cpuPlayers = args.Select(a => a == "1" ? BilliardPlayer.ONE : BilliardPlayer.TWO).ToArray();
Scenes.Register();
Application.LoadLevel("Menu");
Dictionary<Text, string> shown = new Dictionary<Text, string>();
string tableShown = "";
RunUntilPlayerActs();
string line;
while ((line = Console.ReadLine()) != null) {
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0) continue;
    if (word[0] == "press" && word.Length == 2) {
        // Only one of these button behaviours is in the loaded scene; the other lookup gives null
        // and ?. skips the call.
        Object.FindObjectOfType<sstart>()?.bssstart(word[1]);
        Object.FindObjectOfType<ssplay>()?.bssstart(word[1]);
    } else if (word[0] == "click" && word.Length == 3) {
        MoveMouse(word, 1);
        // The button is held for one frame and released on the next, so the first frame reads as a
        // press and the second as a release.
        Input.mouseHeld = true;
        Frame();
        Input.mouseHeld = false;
        Frame();
    } else if (word[0] == "drag" && word.Length >= 5) {
        MoveMouse(word, 1);
        Input.mouseHeld = true;
        Frame();
        MoveMouse(word, 3);
        Frame();
        PrintAimPreview();
        // Each letter names a KeyCode, in the case as written: "GH" holds G and H during the
        // release frame, and other letters are dropped.
        foreach (char key in word.ElementAtOrDefault(5) ?? "") {
            if (Enum.TryParse(key.ToString(), out KeyCode code)) Input.keys.Add(code);
        }
        Input.mouseHeld = false;
        Frame();
        Input.keys.Clear();
    } else {
        // An unknown command runs no frames.
        Console.WriteLine("? press NAME | click X Y | drag X1 Y1 X2 Y2 [KEYS]");
        continue;
    }
    RunUntilPlayerActs();
}

void MoveMouse(string[] word, int at) {
    Input.mousePosition = new Vector3(float.Parse(word[at]), float.Parse(word[at + 1]), 0);
}

// frames until a human must place or shoot, or the game is over
void RunUntilPlayerActs() {
    // The cap of 100000 frames is 2000 seconds of game time at 0.02 s a frame.
    for (int frame = 0; frame < 100000; frame++) {
        BilliardGameController game = Frame();
        // No controller means the menu is up, so one frame is enough.
        if (game == null || game.phase == BilliardGamePhase.GAME_COMPETE) return;
        bool human = !game.cpuPlayers.Contains(game.currentlyPlaying);
        if (human && (game.phase == BilliardGamePhase.BREAK_SHOT || game.phase == BilliardGamePhase.SHOOTING
            || game.ballPlace.GetNextBallForPlacement() != null)) return;
    }
}

BilliardGameController Frame() {
    Application.Frame();
    // A text not seen before counts as printed empty, so an empty text is never printed.
    foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => shown.GetValueOrDefault(t, "") != t.text)) {
        shown[text] = text.text;
        Console.WriteLine(text.name + ": " + text.text.TrimEnd().Replace("\n", " | "));
    }
    BilliardGameController game = Object.FindObjectOfType<BilliardGameController>();
    if (game != null && game.phase != BilliardGamePhase.BALLS_ROLLING && game.phase != BilliardGamePhase.BALLS_ROLLING_FOR_BREAK) {
        string table = "table: " + string.Join(", ", game.balls.Where(b => b.gameObject.activeSelf).Select(b => b.name + " " + OnScreen(b.transform.position)));
        if (table != tableShown) Console.WriteLine(tableShown = table);
    }
    return game;
}

void PrintAimPreview() {
    VisualizeBallPath path = Object.FindObjectOfType<VisualizeBallPath>();
    if (path != null && path.visualizing) {
        Console.WriteLine("aim: path " + string.Join(" ", path.ballPathRenderer.points.Select(OnScreen)) + ", ghost " + OnScreen(path.ghost.transform.position)
            + ", hit ball goes " + string.Join(" ", path.hitBallPathRenderer.points.Select(OnScreen)));
    }
}

// Example: with the camera at x -1.37, z -0.735 and 1000 pixels a unit, the table centre (0, 0, 0)
// prints as 1370,735.
string OnScreen(Vector3 world) {
    Vector3 screen = Camera.main.WorldToScreenPoint(world);
    return Math.Round(screen.x) + "," + Math.Round(screen.y);
}
