/*
 * Each Node is an undirected graph node for DFAlgorithm, holding a Point and its neighbours. Both
 * mutators edit both ends of a link, so if A lists B then B lists A, and a link that already
 * exists is not added twice.
 */
using System.Collections.Generic;
using DralaTix.GameMisc;

namespace DralaTix.Algorithm.DepthFirst
{
    /// <summary>
    /// A grid point linked both ways to its neighbours.
    /// </summary>
    public class Node
    {
        public readonly Point Point;
        private readonly List<Node> connections = new List<Node>();

        public IEnumerable<Node> Connections { get { return connections; } }

        public Node(Point point)
        {
            Point = point;
        }

        public void AddConnection(Node node)
        {
            if (!connections.Contains(node))
                connections.Add(node);
            if (!node.connections.Contains(this))
                node.connections.Add(this);
        }

        public void RemoveAllConnections()
        {
            // Removes this node from each neighbour's list before clearing its own list, so no
            // one-sided links are left.
            foreach (var node in connections)
                node.connections.Remove(this);
            connections.Clear();
        }
    }
}
