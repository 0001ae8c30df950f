/*
 * Tests BoardGrid's moves, pair clears, spawning and end tests, and the console loop, through the
 * scene that Program.BuildScene wires up. xUnit makes a new JobTests for each test, so each test
 * gets its own scene, but the stub's static scene list keeps the objects of earlier tests, so
 * counts over the whole scene are compared as differences. Place sets up exact layouts, and
 * Occupied lists the result in a fixed order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A test a job, through the scene the start builds.
public class JobTests
{
    private static readonly Color Red = new Color(1f, 0f, 0f), Blue = new Color(0f, 0f, 1f);
    private readonly Program scene = Program.BuildScene();
    private BoardGrid board => scene.board;

    private static Vector3 At(int col, int row) => Program.TileCentre(col, row);

    /// <summary>
    /// Column by column, bottom row first, so (1,0), (1,1), (2,0) is the order asserted after the
    /// walk.
    /// </summary>
    private List<Vector3> Occupied() =>
        (from col in Enumerable.Range(0, 8) from row in Enumerable.Range(0, 8) where board.IsTileOccupied(At(col, row)) select At(col, row)).ToList();

    // Spawns one chess and moves it, with its Transform, onto the tile.
    private Chess Place(int col, int row, Color color) {
        // The new chess is the one occupied tile that was not there before; Single throws unless
        // exactly one appeared.
        List<Vector3> before = Occupied();
        board.RandomlySpawnChess(1);
        board.MoveChessToEmptyTile(Occupied().Except(before).Single(), At(col, row));
        Chess chess = board.GetChess(At(col, row)).GetComponent<Chess>();
        // Set to the tile's lower-left corner, the coordinates that path corners use, e.g. (20, 0)
        // for tile (2, 0).
        chess.transform.position = new Vector3(col * 10f, row * 10f);
        chess.SetVisualColor(color);
        return chess;
    }

    /// <summary>
    /// Counts Transforms at z 1 over every object in the static scene, including those of earlier
    /// tests.
    /// </summary>
    private static int Tiles() => Object.FindObjectsOfType<Transform>().Count(t => t.position.z == 1f);

    [Fact]
    public void NewGameDestroysTheLastGameAndLaysSixtyFourEmptyTiles() {
        board.NewGame();
        board.RandomlySpawnChess(5);
        Chess[] lastGame = Occupied().Select(p => board.GetChess(p).GetComponent<Chess>()).ToArray();
        int tiles = Tiles();

        board.NewGame();

        Assert.Empty(lastGame.Intersect(Object.FindObjectsOfType<Chess>()));
        Assert.Equal(tiles + 64, Tiles());
        Assert.Empty(Occupied());
    }

    [Fact]
    public void SpawnFillsEmptyTilesWithChessesOfTheAssetsColoursAndStopsWhenFull() {
        board.NewGame();
        // 70 asks for more chesses than the 64 tiles.
        board.RandomlySpawnChess(70);

        Assert.Equal(64, Occupied().Count);
        Assert.All(Occupied(), p => Assert.Contains(board.GetChess(p).GetComponent<Chess>().GetVisualColor(), scene.chessColors.colors));
    }

    [Fact]
    public void AClickFindsTheChessOnItsTileAndOffTheBoard() {
        board.NewGame();
        Chess chess = Place(2, 3, Red);

        // (25, 35) lies in tile (2, 3); x = -1 is left of the board.
        Input.mousePosition = new Vector3(25f, 35f);
        Vector3 pos = scene.mouse.GetMouseWorldPos();
        Input.mousePosition = new Vector3(-1f, 35f);

        Assert.True(board.IsPosInsideBoard(pos) && board.IsChessExist(pos) && board.IsTileOccupied(pos));
        Assert.Same(chess.gameObject, board.GetChess(pos));
        Assert.False(board.IsChessExist(At(3, 3)));
        Assert.False(board.IsPosInsideBoard(scene.mouse.GetMouseWorldPos()));
    }

    [Fact]
    public void AChessWalksTheCornersOfAFreePathAroundOthersAndAWalledOffTileIsRefused() {
        board.NewGame();
        Chess chess = Place(0, 0, Red);
        Place(1, 0, Red);
        Place(1, 1, Red);

        Assert.True(board.TryPathFinding(At(0, 0), At(2, 0)));
        Vector3[] corners = board.GetPathVectors(At(0, 0), At(2, 0));
        // With (1,0) and (1,1) taken, the path goes up to row 2, across and down; the vectors are
        // its two turns and its end, at cell corners.
        Assert.Equal(new[] { new Vector3(0f, 20f), new Vector3(20f, 20f), new Vector3(20f, 0f) }, corners);
        chess.SetMovingVectors(corners);
        board.MoveChessToEmptyTile(At(0, 0), At(2, 0));
        bool passedCorner = false;
        // The frame cap ends the loop if the chess never stops.
        for (int frame = 0; chess.IsMoving() && frame < 1000; frame++) {
            chess.gameObject.SendMessage("Update");
            passedCorner |= chess.transform.position == corners[1];
        }

        Assert.True(passedCorner);
        Assert.False(chess.IsMoving());
        Assert.Equal(corners[2], chess.transform.position);
        Assert.Equal(new[] { At(1, 0), At(1, 1), At(2, 0) }, Occupied());
        Place(6, 7, Red);
        Place(7, 6, Red);
        // (7,7) is shut in by (6,7) and (7,6).
        Assert.False(board.TryPathFinding(At(2, 0), At(7, 7)));
    }

    [Fact]
    public void APairOfOneColourOnALineWithNoChessBetweenIsClearedAndOtherPairsAreRefused() {
        board.NewGame();
        Place(0, 0, Red);
        Place(0, 5, Red);
        Place(0, 3, Blue);
        Chess first = Place(3, 0, Blue), second = Place(6, 0, Blue);

        // Blue at (0, 3) stands between them.
        Assert.False(board.TryStraightPathFinding(At(0, 0), At(0, 5)));
        Assert.True(board.TryStraightPathFinding(At(0, 3), At(0, 0)));
        Assert.False(board.TryStraightPathFinding(At(6, 0), At(0, 0)));
        Assert.False(board.SameColorsTest(At(0, 0), At(0, 3)));
        Assert.False(board.SameLineTest(At(0, 3), At(3, 0)) || board.TryStraightPathFinding(At(0, 3), At(3, 0)));
        Assert.True(board.SameColorsTest(At(3, 0), At(6, 0)) && board.SameLineTest(At(3, 0), At(6, 0)) && board.TryStraightPathFinding(At(3, 0), At(6, 0)));
        board.DestroyChess(At(3, 0), At(6, 0));

        Assert.Equal(new[] { At(0, 0), At(0, 3), At(0, 5) }, Occupied());
        Assert.Empty(new[] { first, second }.Intersect(Object.FindObjectsOfType<Chess>()));
    }

    [Fact]
    public void TheGameIsClearedWhenNoChessIsLeftAndOverWhenNoTileIsEmpty() {
        board.NewGame();
        Place(0, 0, Red);
        Place(0, 1, Red);
        // The pair then shares no line; DestroyChess runs without the match tests, so it removes
        // them anyway.
        board.MoveChessToEmptyTile(At(0, 1), At(7, 7));
        board.DestroyChess(At(0, 0), At(7, 7));
        Assert.True(board.NoChessTest());
        board.RandomlySpawnChess(64);
        Assert.True(board.TestGameOverCondition());
    }

    [Fact]
    public void TheGameOverMessageIsHiddenByTheFirstFrameOnly() {
        // BuildScene's single Update frame hid it.
        Assert.False(scene.gameOver.activeSelf);
        scene.gameOver.SetActive(true);
        // A second frame leaves it shown.
        scene.gameOver.SendMessage("Update");
        Assert.True(scene.gameOver.activeSelf);
    }

    [Fact]
    public void TheProgramPlaysTypedLinesAndPrintsTheBoard() {
        StringWriter output = new StringWriter();
        // Main reads "8 0", then "hello", then null, which ends the loop.
        System.Console.SetIn(new StringReader("8 0\nhello\n"));
        System.Console.SetOut(output);
        Program.Main();
        string[] lines = output.ToString().Split('\n');

        Assert.Contains("That is off the board.", lines[9]);
        Assert.StartsWith("Type COL ROW", lines[19]);
        // Only the three chesses of the new game show, since neither line moved or spawned any.
        Assert.Equal(3, lines[20..28].Sum(line => line.Count(char.IsLetter)));
    }
}
