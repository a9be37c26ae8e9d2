namespace BELVONO.Pathfinding
{
    /// <summary>
    /// What covers a cell: Free, Obstruction (walls, props) or Ocuppied (clearance areas). Path is
    /// a mark laid on top of the others.
    /// </summary>
    [System.Flags]
    public enum NodeType
    {
        Free = 1,
        Obstruction = 2,
        Ocuppied = 4,
        Path = 8,
    }

    /// <summary>
    /// One square cell of the floor grid; FloorVisualizer sets its type.
    /// </summary>
    public class Node
    {
        public NodeType type = NodeType.Free;

        public void SetPath()
        {
            type |= NodeType.Path;
        }

        public void UnsetPath()
        {
            type &= ~NodeType.Path;
        }
    }
}
