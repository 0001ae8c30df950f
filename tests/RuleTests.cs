/*
 * Checks the search and the cell lookup on their own, without a scene; the assembly attribute runs
 * all tests one at a time, so tests sharing the stub's static scene never overlap.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void APathAroundAWallIsAShortestOneAndNullWhenWalledOff() {
        Pathfinding pathfinding = new Pathfinding(8, 8);
        for (int y = 0; y < 7; y++) {
            pathfinding.GetNode(3, y).SetIsWalkable(false);
        }
        pathfinding.GetNode(0, 0).SetIsWalkable(false); // the start holds the moving chess

        Assert.Equal(21, pathfinding.FindPath(0, 0, 6, 0).Count); // 3 + 7 steps to (3,7), 3 + 7 down to (6,0)
        pathfinding.GetNode(3, 7).SetIsWalkable(false);
        Assert.Null(pathfinding.FindPath(0, 0, 6, 0));
    }

    [Fact]
    public void GridFindsCellsUpToTheirBorderAndNothingOutside() {
        Grid<string> grid = new Grid<string>(8, 8, 10f, Vector3.zero, (Grid<string> g, int x, int y) => x + "," + y);

        // x exactly 10 falls in cell 1, and 79.9 still falls in row 7.
        grid.GetXY(new Vector3(10f, 79.9f), out int x, out int y);
        Assert.Equal((1, 7), (x, y));
        Assert.Equal("0,0", grid.GetGridObject(new Vector3(9.99f, 0f)));
        // -0.01 floors to cell -1 and 80 to cell 8, both outside the array.
        Assert.Null(grid.GetGridObject(new Vector3(-0.01f, 5f)));
        Assert.Null(grid.GetGridObject(new Vector3(5f, 80f)));
    }
}
