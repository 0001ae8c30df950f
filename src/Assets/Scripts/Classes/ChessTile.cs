/*
 * One board cell holding its grid coordinates and its piece, if any. Setting or clearing the piece
 * calls the owning grid's change trigger for that cell.
 */
using UnityEngine;

public class ChessTile
{
    private Grid<ChessTile> grid;
    public int x;
    public int y;
    public Chess chess;

    public ChessTile(Grid<ChessTile> grid, int x, int y, Chess chess=null) {
        this.grid = grid;
        this.x = x;
        this.y = y;
        this.chess = chess;
    }

    public override string ToString() {
        return x + "," + y;
    }

    public void SetChess(Chess chess) {
        this.chess = chess;
        grid.TriggerGridObjectChanged(x, y);
    }

    public Chess GetChess() {
        return chess;
    }

    public void ClearChess() {
        chess = null;
        grid.TriggerGridObjectChanged(x, y);
    }
}
