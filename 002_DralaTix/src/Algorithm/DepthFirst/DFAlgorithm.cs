/*
 * Finds a path by depth-first search. StartSearch makes one path list and one visited set, which
 * the recursive Search shares, and the route that first reaches the goal is returned. A node is
 * never unmarked, so each is entered at most once, and the path need not be the shortest.
 */
using System.Collections.Generic;

namespace DralaTix.Algorithm.DepthFirst
{
    public static class DFAlgorithm
    {
        /// <summary>
        /// A depth-first path from start to goal (both included), or null when there is none.
        /// </summary>
        public static List<Node> StartSearch(Node start, Node goal)
        {
            var path = new List<Node>();
            var visited = new HashSet<Node>();
            return Search(start, goal, path, visited) ? path : null;
        }

        private static bool Search(Node node, Node goal, List<Node> path, HashSet<Node> visited)
        {
            // The node is marked before the goal check, so a search with start == goal returns the
            // path [start].
            visited.Add(node);
            path.Add(node);
            if (node == goal)
                return true;

            foreach (var next in node.Connections)
            {
                if (!visited.Contains(next) && Search(next, goal, path, visited))
                    return true;
            }

            // This is a dead end, so the node is removed again and path keeps only the route from
            // start to the caller.
            path.RemoveAt(path.Count - 1);
            return false;
        }
    }
}
