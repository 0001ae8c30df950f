/// <summary>
/// A cell of a Grid&lt;PathNode&gt; that a path may cross while isWalkable is true; SetIsWalkable
/// also raises the grid's change event for its cell.
/// </summary>
public class PathNode
{
    private Grid<PathNode> grid;
    public int x;
    public int y;
    public bool isWalkable;

    public PathNode(Grid<PathNode> grid, int x, int y) {
        this.grid = grid;
        this.x = x;
        this.y = y;
        isWalkable = true;
    }

    public void SetIsWalkable(bool isWalkable) {
        this.isWalkable = isWalkable;
        grid.TriggerGridObjectChanged(x, y);
    }
}
