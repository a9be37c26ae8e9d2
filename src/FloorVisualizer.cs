using System.Collections.Generic;
using UnityEngine;
using BELVONO.Pathfinding;

/// <summary>
/// What DisplayAsyncPath reports: Found or NotFound once per scheduled search, None otherwise.
/// </summary>
public enum AsyncDisplayPathStatus
{
    None,
    Found,
    NotFound,
}

/// <summary>
/// Square grid over the room floor, [0, width] x [0, depth]. Cells under walls and props are
/// Obstruction, cells under clearance areas Ocuppied, the rest Free; paths found from desks to doors
/// are marked Path. The grid is painted by node type into a texture on the floor renderer.
/// </summary>
public class FloorVisualizer : Singleton<FloorVisualizer>
{
    public Renderer floorRenderer;
    public float cellSize = 0.05f;

    public Node[,] grid = new Node[0, 0];

    NodeType nodesToShow = NodeType.Free | NodeType.Obstruction | NodeType.Ocuppied | NodeType.Path;
    Texture2D texture;

    bool pathScheduled;
    Vector3 pathFrom, pathTo;
    float pathClearance;

    public void GenerateGrid(float width, float depth)
    {
        int columns = Mathf.CeilToInt(width / cellSize - 0.001f), rows = Mathf.CeilToInt(depth / cellSize - 0.001f);
        grid = new Node[columns, rows];
        for(int x = 0; x < columns; ++x)
        {
            for(int y = 0; y < rows; ++y) grid[x, y] = new Node();
        }

        texture = new Texture2D(columns, rows);
        texture.filterMode = FilterMode.Point;
        floorRenderer.material.mainTexture = texture;
        // A quad lying face up just above the floor, its texture's x along world X and y along Z.
        floorRenderer.transform.SetPositionAndRotation(new Vector3(columns * cellSize / 2, 0.005f, rows * cellSize / 2), Quaternion.Euler(90, 0, 0));
        floorRenderer.transform.localScale = new Vector3(columns * cellSize, rows * cellSize, 1);
        floorRenderer.enabled = true;

        UpdateGridAndPaths();
    }

    public void ResetFloorVisualizer()
    {
        grid = new Node[0, 0];
        floorRenderer.enabled = false;
    }

    /// <summary>
    /// Marks every cell at once from the colliders standing on it (ignoredProp's are left out),
    /// then queues each desk for a physically disabled person to PropPathUpdater and starts it; other
    /// desks need no path.
    /// </summary>
    public void UpdateGridAndPaths(Prop ignoredProp = null)
    {
        // Path marks stay until PropPathUpdater.Begin clears them for a new run.
        foreach(Node node in grid) node.type = NodeType.Free | (node.type & NodeType.Path);

        foreach(Collider collider in FindObjectsOfType<Collider>())
        {
            if(!collider.enabled || (ignoredProp != null && collider.transform.IsChildOf(ignoredProp.transform))) continue;
            PropArea area = collider.GetComponent<PropArea>();
            NodeType type = collider.isTrigger ? (area != null ? NodeType.Ocuppied : NodeType.Free)
                : (Obstructs(collider) ? NodeType.Obstruction : NodeType.Free);
            if(type == NodeType.Free) continue;

            // Anything starting above head height, such as the wall over a door, leaves the floor free.
            Bounds bounds = collider.bounds;
            if(bounds.min.y > 2f) continue;
            // A cell lies under the collider when the collider reaches into the circle inside it.
            for(int x = Mathf.Max(0, Mathf.FloorToInt(bounds.min.x / cellSize)); x <= Mathf.Min(grid.GetUpperBound(0), Mathf.FloorToInt(bounds.max.x / cellSize)); ++x)
            {
                for(int y = Mathf.Max(0, Mathf.FloorToInt(bounds.min.z / cellSize)); y <= Mathf.Min(grid.GetUpperBound(1), Mathf.FloorToInt(bounds.max.z / cellSize)); ++y)
                {
                    Vector3 center = new Vector3((x + 0.5f) * cellSize, bounds.center.y, (y + 0.5f) * cellSize);
                    if((grid[x, y].type & NodeType.Obstruction) == 0 && (collider.ClosestPoint(center) - center).magnitude < cellSize * 0.49f)
                    {
                        grid[x, y].type = type | (grid[x, y].type & NodeType.Path);
                    }
                }
            }
        }
        UpdateTexture();

        foreach(Prop prop in Props.instance.spawnedProps)
        {
            if(prop.propTemplate.specialPropType != SpecialPropType.Desk) continue;
            if(prop.disability == Disability.Physical) PropPathUpdater.instance.EnqueueProp(prop);
            else DisabilityProblems.instance.UnsetEvent(prop, DisabilityProblemEvent.PathToDeskNotFound);
        }
        PropPathUpdater.instance.Begin();
    }

    /// <summary>
    /// Walls and props block the floor; a door is a passage, and wall handles are only for editing.
    /// </summary>
    static bool Obstructs(Collider collider)
    {
        if(collider.GetComponentInParent<WallEditingHandle>() != null) return false;
        Prop prop = collider.GetComponentInParent<Prop>();
        if(prop != null) return prop.propTemplate.specialPropType != SpecialPropType.Door;
        return collider.GetComponentInParent<Wall>() != null;
    }

    /// <summary>
    /// Free floor area in m2: cells neither obstructed nor occupied.
    /// </summary>
    public float GetSurfaceAmount()
    {
        int free = 0;
        foreach(Node node in grid)
        {
            if((node.type & (NodeType.Obstruction | NodeType.Ocuppied)) == 0) ++free;
        }
        return free * cellSize * cellSize;
    }

    public void ShowAll()
    {
        UpdateNodesToShow(NodeType.Free | NodeType.Obstruction | NodeType.Ocuppied | NodeType.Path);
    }

    public void UpdateNodesToShow(NodeType nodes)
    {
        nodesToShow = nodes;
        UpdateTexture();
    }

    /// <summary>
    /// Paints each cell in the colour of its most important shown type; cells with none shown are
    /// clear.
    /// </summary>
    public void UpdateTexture()
    {
        if(texture == null || texture.width != grid.GetLength(0) || texture.height != grid.GetLength(1)) return;
        for(int x = 0; x < texture.width; ++x)
        {
            for(int y = 0; y < texture.height; ++y)
            {
                NodeType shown = grid[x, y].type & nodesToShow;
                Color color = Color.clear;
                if((shown & NodeType.Path) != 0) color = Colors.Blue;
                else if((shown & NodeType.Obstruction) != 0) color = Colors.Red;
                else if((shown & NodeType.Ocuppied) != 0) color = Colors.Orange;
                else if((shown & NodeType.Free) != 0) color = new Color(1, 1, 1, 0.3f);
                texture.SetPixel(x, y, color);
            }
        }
        texture.Apply();
    }

    /// <summary>
    /// Starts a search from one point to another that keeps clearance (a passage width in metres)
    /// free of obstructions. DisplayAsyncPath reports its result.
    /// </summary>
    public void SchedulehAsyncDisplayPath(Vector3 from, Vector3 to, float clearance)
    {
        pathFrom = from;
        pathTo = to;
        pathClearance = clearance;
        pathScheduled = true;
    }

    /// <summary>
    /// Runs the scheduled search and, when a path exists, marks it Path, width metres wide.
    /// </summary>
    public AsyncDisplayPathStatus DisplayAsyncPath(float width)
    {
        if(!pathScheduled) return AsyncDisplayPathStatus.None;
        pathScheduled = false;

        List<Vector2Int> path = FindPath(pathFrom, pathTo, pathClearance);
        if(path == null) return AsyncDisplayPathStatus.NotFound;

        int reach = CellsAround(width);
        foreach(Vector2Int cell in path)
        {
            for(int x = Mathf.Max(0, cell.x - reach); x <= Mathf.Min(grid.GetUpperBound(0), cell.x + reach); ++x)
            {
                for(int y = Mathf.Max(0, cell.y - reach); y <= Mathf.Min(grid.GetUpperBound(1), cell.y + reach); ++y)
                {
                    grid[x, y].SetPath();
                }
            }
        }
        return AsyncDisplayPathStatus.Found;
    }

    /// <summary>
    /// Breadth-first search over the cells whose surroundings, clearance wide, hold no obstruction.
    /// The ends move to the nearest such cell within a metre, so a search may start inside a desk.
    /// </summary>
    List<Vector2Int> FindPath(Vector3 from, Vector3 to, float clearance)
    {
        int columns = grid.GetLength(0), rows = grid.GetLength(1);
        int reach = CellsAround(clearance);
        bool[,] walkable = new bool[columns, rows];
        for(int x = 0; x < columns; ++x)
        {
            for(int y = 0; y < rows; ++y)
            {
                walkable[x, y] = true;
                for(int i = Mathf.Max(0, x - reach); i <= Mathf.Min(columns - 1, x + reach); ++i)
                {
                    for(int j = Mathf.Max(0, y - reach); j <= Mathf.Min(rows - 1, y + reach); ++j)
                    {
                        if((grid[i, j].type & NodeType.Obstruction) != 0) walkable[x, y] = false;
                    }
                }
            }
        }

        Vector2Int? start = NearestWalkable(walkable, from), goal = NearestWalkable(walkable, to);
        if(start == null || goal == null) return null;

        var parents = new Dictionary<Vector2Int, Vector2Int>();
        var queue = new Queue<Vector2Int>();
        parents[start.Value] = start.Value;
        queue.Enqueue(start.Value);
        while(queue.Count > 0)
        {
            Vector2Int cell = queue.Dequeue();
            if(cell == goal.Value)
            {
                var path = new List<Vector2Int> { cell };
                while(cell != start.Value) path.Add(cell = parents[cell]);
                return path;
            }
            for(int dx = -1; dx <= 1; ++dx)
            {
                for(int dy = -1; dy <= 1; ++dy)
                {
                    var next = new Vector2Int(cell.x + dx, cell.y + dy);
                    if(next.x < 0 || next.y < 0 || next.x >= columns || next.y >= rows || parents.ContainsKey(next)) continue;
                    // Diagonal steps may not cut a corner.
                    if(!walkable[next.x, next.y] || !walkable[next.x, cell.y] || !walkable[cell.x, next.y]) continue;
                    parents[next] = cell;
                    queue.Enqueue(next);
                }
            }
        }
        return null;
    }

    Vector2Int? NearestWalkable(bool[,] walkable, Vector3 position)
    {
        int columns = walkable.GetLength(0), rows = walkable.GetLength(1);
        if(columns == 0 || rows == 0) return null;
        int cx = Mathf.Clamp(Mathf.FloorToInt(position.x / cellSize), 0, columns - 1);
        int cy = Mathf.Clamp(Mathf.FloorToInt(position.z / cellSize), 0, rows - 1);
        int range = Mathf.CeilToInt(1f / cellSize);
        Vector2Int? nearest = null;
        int best = int.MaxValue;
        for(int x = Mathf.Max(0, cx - range); x <= Mathf.Min(columns - 1, cx + range); ++x)
        {
            for(int y = Mathf.Max(0, cy - range); y <= Mathf.Min(rows - 1, cy + range); ++y)
            {
                int distance = (x - cx) * (x - cx) + (y - cy) * (y - cy);
                if(walkable[x, y] && distance < best)
                {
                    best = distance;
                    nearest = new Vector2Int(x, y);
                }
            }
        }
        return nearest;
    }

    /// <summary>
    /// How many cells on each side of a cell a band of the given width covers, rounded up so that
    /// no gap narrower than the width lets it through: 0.5 m over 0.05 m cells gives 5.
    /// </summary>
    int CellsAround(float width)
    {
        return Mathf.Max(0, Mathf.CeilToInt((width / cellSize - 1) / 2 - 0.01f));
    }
}
