/*
 * Stores one object per cell of a width by height array and maps world positions to cells of
 * cellSize units measured from originPosition. The constructor fills every cell through the given
 * factory, which also receives the grid.
 */
using System;
using UnityEngine;

public class Grid<TGridObject>
{
    public event Action<int, int> OnGridObjectChanged;

    private float cellSize;
    private Vector3 originPosition;
    private TGridObject[,] gridArray;

    public Grid(int width, int height, float cellSize, Vector3 originPosition, Func<Grid<TGridObject>, int, int, TGridObject> createGridObject) {
        this.cellSize = cellSize;
        this.originPosition = originPosition;
        gridArray = new TGridObject[width, height];
        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                gridArray[x, y] = createGridObject(this, x, y);
            }
        }
    }

    public Vector3 GetWorldPosition(int x, int y) {
        // Gives the cell's lower-left corner, not its centre: with cellSize 10 at the origin, (2,
        // 3) gives (20, 30).
        return new Vector3(x, y) * cellSize + originPosition;
    }

    public void GetXY(Vector3 worldPosition, out int x, out int y) {
        // Flooring sends positions left of or below the origin to -1, which GetGridObject rejects.
        x = Mathf.FloorToInt((worldPosition - originPosition).x / cellSize);
        y = Mathf.FloorToInt((worldPosition - originPosition).y / cellSize);
    }

    public TGridObject GetGridObject(int x, int y) {
        if (x >= 0 && y >= 0 && x < gridArray.GetLength(0) && y < gridArray.GetLength(1)) {
            return gridArray[x, y];
        }
        // A cell outside the array gives the type's default, which is null for classes.
        return default;
    }

    public TGridObject GetGridObject(Vector3 worldPosition) {
        GetXY(worldPosition, out int x, out int y);
        return GetGridObject(x, y);
    }

    public void TriggerGridObjectChanged(int x, int y) {
        OnGridObjectChanged?.Invoke(x, y);
    }
}
