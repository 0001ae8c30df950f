/*
 * Runs an 8x8 board of pieces for a pair-matching game. It spawns pieces on random empty tiles,
 * tests whether two pieces can be joined by a path or by a clear straight line, moves pieces, and
 * removes matched pairs. Four structures are kept in step: the tile grid records which piece sits
 * where, the pathfinding grid marks occupied cells unwalkable, the empty-tile list feeds spawning
 * and the full and empty board tests, and the active list tracks live pieces for reset. NewGame
 * creates all four, so it must run before any other call.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeMonkey.Utils;

public class BoardGrid : MonoBehaviour
{
    [SerializeField] private Transform chessPrefab;
    [SerializeField] private Transform chessTilePrefab;
    [SerializeField] private ChessColors chessColors;
    /// <summary>
    /// Board size in cells. NoChessTest compares against width * height, so 8x8 means 64 empty
    /// tiles.
    /// </summary>
    private int width = 8;
    private int height = 8;

    // For pathfinding
    private Pathfinding pathfinding;

    // For actual decision making
    private Grid<ChessTile> chessGrid;
    /// <summary>
    /// Tiles with no piece. Spawning draws from this list, and the game-over and no-piece tests
    /// read its count.
    /// </summary>
    private List<ChessTile> emptyChessTiles;
    /// <summary>
    /// Pieces currently on the board, destroyed one by one when a new game starts.
    /// </summary>
    private List<Chess> activeChesses;

    public bool IsChessExist(Vector3 pos) {
        return chessGrid.GetGridObject(pos).chess != null;
    }

    public bool IsPosInsideBoard(Vector3 pos) {
        Vector3 boardStartPos = Vector3.zero;
        // The board spans from the origin to width*10 by height*10 world units, matching the cell
        // size of 10 passed to the grid in NewGame. For 8x8 that is 0 to 80 on both axes, edges
        // included.
        Vector3 boardEndPos = Vector3.zero + new Vector3(width * 10f, 0f) + new Vector3(0f, height * 10);
        if (pos.x >= boardStartPos.x && pos.x <= boardEndPos.x && pos.y >= boardStartPos.y && pos.y <= boardEndPos.y) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the GameObject of the piece under the given world position, or null when the tile is
    /// empty.
    /// </summary>
    public GameObject GetChess(Vector3 pos) {
        Chess possibleChess = chessGrid.GetGridObject(pos).chess;
        if (possibleChess != null) {
            return possibleChess.gameObject;
        } else {
            return null;
        }
    }

    public void NewGame() {
        // First clear all remaining chesses
        while (activeChesses != null && activeChesses.Count != 0) {
            activeChesses[0].DestroySelf();
            activeChesses.RemoveAt(0);
            Debug.Log(activeChesses.Count);
        }

        // Then initialize new
        pathfinding = new Pathfinding(width, height);
        // Cell size 10 at the origin. The same 10-unit spacing is also written into
        // IsPosInsideBoard and the debug drawing in TryPathFinding.
        chessGrid = new Grid<ChessTile>(width, height, 10f, Vector3.zero, (Grid<ChessTile> g, int x, int y) => new ChessTile(g, x, y));
        emptyChessTiles = new List<ChessTile>();
        activeChesses = new List<Chess>();
        
        // Both steps need the new grid, so they run after it is built. InitEmptyChessTiles marks
        // every tile as empty.
        InitChessTile();
        InitEmptyChessTiles();
    }

    private void InitChessTile() {
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                Vector3 pos = chessGrid.GetWorldPosition(x, y);
                // Puts tile visuals at a different depth from pieces, which are spawned at the
                // plain grid position.
                pos.z = 1f;
                Instantiate(chessTilePrefab, pos, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Toggles walkability of the pathfinding node under the mouse cursor.
    /// </summary>
    private void SetNotWalkableOnGridObject() {
        Vector3 pos = UtilsClass.GetMouseWorldPosition();
        pathfinding.GetGrid().GetXY(pos, out int x, out int y);
        pathfinding.GetNode(x, y).SetIsWalkable(!pathfinding.GetNode(x, y).isWalkable);
    }

    /// <summary>
    /// Places up to loops pieces and stops early once no empty tile remains. For example, loops 3
    /// with 2 empty tiles spawns 2.
    /// </summary>
    public void RandomlySpawnChess(int loops) {
        for (int i = 0; i < loops; i++) {
            if (emptyChessTiles.Count == 0) {
                return;
            }  
            int randChessTileId = Random.Range(0, emptyChessTiles.Count);
            ChessTile ct = emptyChessTiles[randChessTileId];
            // Removing the chosen tile keeps later picks in this loop from landing on an occupied
            // cell.
            emptyChessTiles.Remove(ct);
            Chess newChess = Instantiate(chessPrefab, chessGrid.GetWorldPosition(ct.x, ct.y), Quaternion.identity).GetComponent<Chess>();
            activeChesses.Add(newChess);

            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Length-1.
            int randomColorId = Random.Range(0, chessColors.colors.Length);
            Color color = chessColors.colors[randomColorId];
            newChess.SetVisualColor(color);
            ct.SetChess(newChess);
            // Occupied cells become obstacles, so pathfinding routes around them.
            pathfinding.GetGrid().GetGridObject(ct.x, ct.y).SetIsWalkable(false);
        }
    }

    private void AddEmptyChessTile(Vector3 pos) {
        emptyChessTiles.Add(chessGrid.GetGridObject(pos));
        Debug.Log(pos.ToString() + " has become empty");
    }

    private void RemoveEmptyChessTile(Vector3 pos) {
        emptyChessTiles.Remove(chessGrid.GetGridObject(pos));
        Debug.Log(pos.ToString() + " has become occupied");
    }

    private void InitEmptyChessTiles() {
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                emptyChessTiles.Add(chessGrid.GetGridObject(x, y));
            }
        }
    }

    /// <summary>
    /// Converts the world position to node coordinates on the pathfinding grid before setting
    /// walkability.
    /// </summary>
    public void SetWalkableOnGridObject(Vector3 nodeWorldPosition, bool value) {
        pathfinding.GetGrid().GetXY(nodeWorldPosition, out int x, out int y);
        pathfinding.GetNode(x, y).SetIsWalkable(value);
    }

    /// <summary>
    /// Reports only whether FindPath returns a route. The route itself is drawn as green debug
    /// lines for 5 seconds, with each node scaled by the cell size 10 and offset by 5 to its cell
    /// centre.
    /// </summary>
    public bool TryPathFinding(Vector3 firstChessPos, Vector3 secondChessPos) {
        PathNode startingNode = pathfinding.GetGrid().GetGridObject(firstChessPos);
        PathNode targetNode = pathfinding.GetGrid().GetGridObject(secondChessPos);
        List<PathNode> path = pathfinding.FindPath(startingNode.x, startingNode.y, targetNode.x, targetNode.y);

        // Drawing path for debug
        if (path != null) {
            for (int i = 0; i < path.Count - 1; i++) {
                Debug.DrawLine(new Vector3(path[i].x, path[i].y) * 10f + Vector3.one * 5f, new Vector3(path[i + 1].x, path[i + 1].y) * 10f + Vector3.one * 5f, Color.green, 5f);
            }
        }

        if (path != null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Succeeds only when both tiles share a column or row and every tile strictly between them is
    /// empty; the endpoints are not checked. For example, (2,1) and (2,5) checks y = 2, 3 and 4.
    /// The same tile twice returns true through the vertical branch, and tiles on neither line
    /// return false.
    /// </summary>
    public bool TryStraightPathFinding(Vector3 firstChessPos, Vector3 secondChessPos) {
        ChessTile firstChessTile = chessGrid.GetGridObject(firstChessPos);
        ChessTile secondChessTile = chessGrid.GetGridObject(secondChessPos);
        // Vertical check
        if (firstChessTile.x == secondChessTile.x) {
            int maxY = Mathf.Max(firstChessTile.y, secondChessTile.y);
            int minY = Mathf.Min(firstChessTile.y, secondChessTile.y);
            for (int y = minY + 1; y < maxY; y++) {
                if (chessGrid.GetGridObject(firstChessTile.x, y).chess != null) {
                    return false;
                }
            }
            return true;
        }
        // Horizontal check
        if (firstChessTile.y == secondChessTile.y) {
            int maxX = Mathf.Max(firstChessTile.x, secondChessTile.x);
            int minX = Mathf.Min(firstChessTile.x, secondChessTile.x);
            for (int x = minX + 1; x < maxX; x++) {
                if (chessGrid.GetGridObject(x, firstChessTile.y).chess != null) {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public Vector3[] GetPathVectors(Vector3 firstChessPos, Vector3 secondChessPos) {
        List<Vector3> allPositions = pathfinding.FindPath(firstChessPos, secondChessPos);
        
        // Discard non corner elements
        List<Vector3> cornerPositions = new List<Vector3>();
        // Keeps only the points where the direction changes, plus the final point, so the start is
        // left out unless it is also the last. For example, with (0,0),(10,0),(20,0),(20,10): at
        // (10,0) both steps are (10,0), so it is skipped. At (20,0) the next step becomes (0,10),
        // so it is kept. The result is (20,0),(20,10).
        for (int i = 1; i < allPositions.Count - 1; i++) {
            var elementBefore = allPositions[i - 1];
            var elementCurrent = allPositions[i];
            var elementAfter = allPositions[i + 1];
            if (!(elementCurrent - elementBefore).Equals(elementAfter - elementCurrent)) {
                cornerPositions.Add(elementCurrent);
            }
        }
        cornerPositions.Add(allPositions[allPositions.Count - 1]);
        return cornerPositions.ToArray();
    }


    /// <summary>
    /// Compares the sprite colours of the two pieces. Both tiles must hold a piece, because the
    /// colour is read with no null check.
    /// </summary>
    public bool SameColorsTest(Vector3 firstChessPos, Vector3 secondChessPos) {
        Chess first = chessGrid.GetGridObject(firstChessPos).GetChess();
        Chess second = chessGrid.GetGridObject(secondChessPos).GetChess();
        Color firstColor = first.GetVisualColor();
        Color secondColor = second.GetVisualColor();
        if (firstColor == secondColor) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Frees both tiles in all four structures but leaves the piece GameObjects alive; DestroyChess
    /// destroys them afterwards.
    /// </summary>
    public void ClearChess(Vector3 firstChessPos, Vector3 secondChessPos) {
        Chess first = chessGrid.GetGridObject(firstChessPos).chess;
        Chess second = chessGrid.GetGridObject(secondChessPos).chess;
        activeChesses.Remove(first);
        activeChesses.Remove(second);
        Debug.Log(activeChesses.Count);
        chessGrid.GetGridObject(firstChessPos).ClearChess();
        chessGrid.GetGridObject(secondChessPos).ClearChess();
        SetWalkableOnGridObject(firstChessPos, true);
        SetWalkableOnGridObject(secondChessPos, true);
        AddEmptyChessTile(firstChessPos);
        AddEmptyChessTile(secondChessPos);
    }

    public void DestroyChess(Vector3 firstChessPos, Vector3 secondChessPos) {
        // Pieces are fetched before ClearChess, which empties the tiles so that later lookups
        // would return null.
        Chess first = chessGrid.GetGridObject(firstChessPos).GetChess();
        Chess second = chessGrid.GetGridObject(secondChessPos).GetChess();
        ClearChess(firstChessPos, secondChessPos);
        first.DestroySelf();
        second.DestroySelf();
    }

    public bool IsTileOccupied(Vector3 tilePos) {
        return chessGrid.GetGridObject(tilePos).chess != null;
    }

    /// <summary>
    /// The piece is read before the origin is cleared. A missing piece is only logged: the
    /// destination is still made unwalkable and removed from the empty list.
    /// </summary>
    public void MoveChessToEmptyTile(Vector3 originPos, Vector3 destinationPos){
        Chess chessMovedFromOrigin = chessGrid.GetGridObject(originPos).GetChess();
        chessGrid.GetGridObject(originPos).ClearChess();
        AddEmptyChessTile(originPos);
        if (chessMovedFromOrigin == null) {
            Debug.LogError("Moving null chess!");
        }
        SetWalkableOnGridObject(originPos, true);
        SetWalkableOnGridObject(destinationPos, false);
        chessGrid.GetGridObject(destinationPos).SetChess(chessMovedFromOrigin);
        RemoveEmptyChessTile(destinationPos);
    }

    /// <summary>
    /// Game over means no empty tile remains, so nothing more can be spawned.
    /// </summary>
    public bool TestGameOverCondition() {
        if (emptyChessTiles.Count == 0) {
            return true;
        } 
        return false;
    }

    /// <summary>
    /// True when every tile is empty, which is 64 entries on the 8x8 board.
    /// </summary>
    public bool NoChessTest() {
        if (emptyChessTiles.Count == width * height) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the two cells share a row or a column, including the case where both are the same
    /// cell.
    /// </summary>
    public bool SameLineTest(Vector3 firstChessPos, Vector3 secondChessPos) {
        PathNode startingNode = pathfinding.GetGrid().GetGridObject(firstChessPos);
        PathNode targetNode = pathfinding.GetGrid().GetGridObject(secondChessPos);
        if (startingNode.x != targetNode.x && startingNode.y != targetNode.y) {
            return false;
        }
        return true;
    }
}
