/*
 * Builds a grid of walkable nodes with 10-unit cells at the origin; callers block nodes through
 * GetNode and then search. The world-position FindPath maps both ends to cells, runs the cell
 * search and turns the resulting nodes back into world positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pathfinding
{
    private Grid<PathNode> grid;

    public Pathfinding(int width, int height) {
        grid = new Grid<PathNode>(width, height, 10f, Vector3.zero, (Grid<PathNode> g, int x, int y) => new PathNode(g, x, y));
    }

    public Grid<PathNode> GetGrid() {
        return grid;
    }

    public PathNode GetNode(int x, int y) {
        return grid.GetGridObject(x, y);
    }

    public List<Vector3> FindPath(Vector3 startWorldPosition, Vector3 endWorldPosition) {
        grid.GetXY(startWorldPosition, out int startX, out int startY);
        grid.GetXY(endWorldPosition, out int endX, out int endY);
        // Path points are cell corners, as GetWorldPosition gives them; a null path passes through
        // as null.
        return FindPath(startX, startY, endX, endY)?.ConvertAll(node => grid.GetWorldPosition(node.x, node.y));
    }

    // Breadth first in steps up, down, left or right over walkable nodes (the start holds the moving chess): a shortest path.
    public List<PathNode> FindPath(int startX, int startY, int endX, int endY) {
        // The start's walkability is never checked; a start outside the grid gives a null node,
        // which the dictionary rejects as a key.
        PathNode startNode = GetNode(startX, startY);
        PathNode endNode = GetNode(endX, endY);
        // cameFrom doubles as the visited set; the start's null entry ends the walk back along the
        // path.
        Dictionary<PathNode, PathNode> cameFrom = new Dictionary<PathNode, PathNode> { [startNode] = null };
        Queue<PathNode> openNodes = new Queue<PathNode>();
        openNodes.Enqueue(startNode);
        while (openNodes.Count > 0) {
            PathNode currentNode = openNodes.Dequeue();
            if (currentNode == endNode) {
                List<PathNode> path = new List<PathNode>();
                for (PathNode node = endNode; node != null; node = cameFrom[node]) {
                    path.Insert(0, node);
                }
                return path;
            }
            // Neighbours are tried left, right, down, up, and that order decides between paths of
            // equal length.
            foreach (PathNode neighbour in new[] { GetNode(currentNode.x - 1, currentNode.y), GetNode(currentNode.x + 1, currentNode.y), GetNode(currentNode.x, currentNode.y - 1), GetNode(currentNode.x, currentNode.y + 1) }) {
                if (neighbour != null && neighbour.isWalkable && !cameFrom.ContainsKey(neighbour)) {
                    cameFrom[neighbour] = currentNode;
                    openNodes.Enqueue(neighbour);
                }
            }
        }
        return null;
    }
}
