// The start: does the part of Unity's scene and its PlayMaker state machine, and plays the game on the console.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the scene objects that the console game drives; Main feeds it typed lines, and Play turns
/// each line into a new game or a click, then prints the board.
/// </summary>
public class Program
{
    public BoardGrid board;
    public MouseToScreen mouse;
    public GameObject gameOver;
    public ChessColors chessColors;
    /// <summary>
    /// World position of the first click of a pair, or null; Click sets it only on a click onto an
    /// existing chess and clears it on every second click.
    /// </summary>
    private Vector3? selected;

    public static void Main() {
        Program game = BuildScene();
        // Starting from "new" sets up a game before any input is read; the loop stops when
        // ReadLine gives null at the end of input.
        for (string line = "new"; line != null; line = Console.ReadLine()) {
            game.Play(line);
        }
    }

    // Builds the scene as Unity loads it, then runs Start and one frame's Update on its objects.
    public static Program BuildScene() {
        Program scene = new Program();
        GameObject chessPrefab = new GameObject();
        chessPrefab.AddComponent<SpriteRenderer>();
        // The field gets the prefab's own Transform, which the stub's Instantiate points at each
        // copy's own Transform.
        SetSerialized(chessPrefab.AddComponent<Chess>(), "chessVisual", chessPrefab.transform);
        // The order matters: Play prints each chess as the letter at its colour's index, so these
        // print as R, G, B and Y.
        scene.chessColors = new ChessColors { colors = new[] { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 0f) } };
        scene.board = new GameObject().AddComponent<BoardGrid>();
        SetSerialized(scene.board, "chessPrefab", chessPrefab.transform);
        SetSerialized(scene.board, "chessTilePrefab", new GameObject().transform);
        SetSerialized(scene.board, "chessColors", scene.chessColors);
        scene.mouse = new GameObject().AddComponent<MouseToScreen>();
        scene.gameOver = new GameObject();
        scene.gameOver.AddComponent<HideAtSecFrame>();
        // Every object gets Start before any object gets Update.
        foreach (string message in new[] { "Start", "Update" }) {
            foreach (GameObject sceneObject in new[] { scene.board.gameObject, scene.mouse.gameObject, scene.gameOver }) {
                sceneObject.SendMessage(message);
            }
        }
        return scene;
    }

    private static void SetSerialized(object target, string field, object value) {
        // Only non-public instance fields are searched; an unknown name gives null from GetField,
        // so SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static Vector3 TileCentre(int col, int row) {
        // Tiles are 10 units square from the origin: col 2, row 3 gives (25, 35), the middle of
        // that tile.
        return new Vector3(col * 10f + 5f, row * 10f + 5f);
    }

    private void Play(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (line.Trim() == "new") {
            board.NewGame();
            board.RandomlySpawnChess(3);
            gameOver.SetActive(false);
            selected = null;
        } else if (words.Length == 2 && int.TryParse(words[0], out int col) && int.TryParse(words[1], out int row)) {
            // Out-of-range numbers still click: 8 0 gives (85, 5), which Click reports as off the
            // board.
            Input.mousePosition = TileCentre(col, row);
            Console.WriteLine(Click(mouse.GetMouseWorldPos()));
        } else {
            Console.WriteLine("Type COL ROW (row 0 at the bottom) to click a tile, or new.");
        }
        for (int row = 7; row >= 0; row--) {
            string letters = "";
            for (int col = 0; col < 8; col++) {
                GameObject chess = board.GetChess(TileCentre(col, row));
                letters += chess == null ? '.' : "RGBY"[Array.IndexOf(chessColors.colors, chess.GetComponent<Chess>().GetVisualColor())];
            }
            Console.WriteLine(row + " " + letters);
        }
        Console.WriteLine("  01234567");
    }

    private string Click(Vector3 pos) {
        if (!board.IsPosInsideBoard(pos)) {
            return "That is off the board.";
        }
        if (selected == null) {
            if (!board.IsChessExist(pos)) {
                return "There is no chess there.";
            }
            selected = pos;
            return "Chess selected.";
        }
        Vector3 from = selected.Value;
        // Cleared before any test, so a failed second click also drops the selection and the next
        // click starts a new pair.
        selected = null;
        if (pos == from) {
            return "Selection dropped.";
        }
        if (board.IsTileOccupied(pos)) {
            // A pair is cleared only when the colours match, the two share a line and the straight
            // path between them is free; && stops at the first test that fails.
            if (!(board.SameColorsTest(from, pos) && board.SameLineTest(from, pos) && board.TryStraightPathFinding(from, pos))) {
                return "Those two don't match.";
            }
            board.DestroyChess(from, pos);
            return board.NoChessTest() ? "Pair cleared: board cleared!" : "Pair cleared.";
        }
        if (!board.TryPathFinding(from, pos)) {
            return "No free path there.";
        }
        Chess moving = board.GetChess(from).GetComponent<Chess>();
        // The chess gets its path before the board move; with no frame loop on the console, Update
        // is sent until it stops moving.
        moving.SetMovingVectors(board.GetPathVectors(from, pos));
        board.MoveChessToEmptyTile(from, pos);
        while (moving.IsMoving()) {
            moving.gameObject.SendMessage("Update");
        }
        // Three chesses spawn only after a move, not after a cleared pair, and game over is tested
        // after they land.
        board.RandomlySpawnChess(3);
        if (!board.TestGameOverCondition()) {
            return "Chess moved.";
        }
        gameOver.SetActive(true);
        return "Chess moved: game over!";
    }
}
