using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void PathGoesAroundAWallByAShortestPathAndIsNullWhenWalledOff() {
        Pathfinding pathfinding = new Pathfinding(8, 8);
        for (int y = 0; y < 7; y++) {
            pathfinding.GetNode(3, y).SetIsWalkable(false);
        }
        pathfinding.GetNode(0, 0).SetIsWalkable(false); // the start holds the moving chess

        List<PathNode> path = pathfinding.FindPath(0, 0, 6, 0);

        Assert.Equal(21, path.Count); // 3 + 7 steps to (3,7), 3 + 7 back down to (6,0)
        Assert.Equal((0, 0), (path[0].x, path[0].y));
        Assert.Equal((6, 0), (path[20].x, path[20].y));
        for (int i = 1; i < path.Count; i++) {
            Assert.True(path[i].isWalkable);
            Assert.Equal(1, System.Math.Abs(path[i].x - path[i - 1].x) + System.Math.Abs(path[i].y - path[i - 1].y));
        }

        pathfinding.GetNode(3, 7).SetIsWalkable(false);
        Assert.Null(pathfinding.FindPath(0, 0, 6, 0));
        Assert.Null(pathfinding.FindPath(new Vector3(0, 0), new Vector3(60, 0)));
    }

    [Fact]
    public void GridFindsCellsUpToTheirBorderAndNothingOutside() {
        Grid<string> grid = new Grid<string>(8, 8, 10f, Vector3.zero, (Grid<string> g, int x, int y) => x + "," + y);

        grid.GetXY(new Vector3(10f, 79.9f), out int x, out int y);
        Assert.Equal((1, 7), (x, y));
        Assert.Equal("0,0", grid.GetGridObject(new Vector3(9.99f, 0f)));
        Assert.Equal(new Vector3(70f, 30f), grid.GetWorldPosition(7, 3));
        Assert.Null(grid.GetGridObject(new Vector3(-0.01f, 5f)));
        Assert.Null(grid.GetGridObject(new Vector3(5f, 80f)));
        Assert.Null(grid.GetGridObject(8, 0));
    }
}
