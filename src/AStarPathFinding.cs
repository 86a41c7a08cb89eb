using System;
using System.Collections.Generic;

public class Node
{
    public int Row;
    public int Coll;
}

public static class AStarPathFinding
{
    private static readonly int[,] Steps = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };

    /// <summary>
    /// A shortest path over the map's nodes in steps to the four neighbours, from goal back to start,
    /// both included; empty when the goal can't be reached. With no canWalk, a node can be walked
    /// where its block says CheckCanMoveToThisCell.
    /// </summary>
    public static List<Node> Find(Node start, Node goal, Func<Node, bool> canWalk)
    {
        canWalk = canWalk ?? (node => MapController.Instance.GetBlockByRowColl(node.Row, node.Coll).CheckCanMoveToThisCell());
        var nodes = MapController.Instance.Nodes;
        var cost = new Dictionary<Node, int> { { start, 0 } };
        var cameFrom = new Dictionary<Node, Node>();
        var open = new PriorityQueue<Node, int>();
        open.Enqueue(start, 0);
        var path = new List<Node>();
        while (open.TryDequeue(out var current, out _))
        {
            if (current == goal)
            {
                path.Add(current);
                while (cameFrom.TryGetValue(current, out current))
                {
                    path.Add(current);
                }
                break;
            }
            for (int i = 0; i < 4; i++)
            {
                int row = current.Row + Steps[i, 0], coll = current.Coll + Steps[i, 1];
                if (row < 0 || coll < 0 || row >= nodes.GetLength(0) || coll >= nodes.GetLength(1) || !canWalk(nodes[row, coll]))
                {
                    continue;
                }
                var next = nodes[row, coll];
                int nextCost = cost[current] + 1;
                if (!cost.TryGetValue(next, out var known) || nextCost < known)
                {
                    cost[next] = nextCost;
                    cameFrom[next] = current;
                    open.Enqueue(next, nextCost + Math.Abs(goal.Row - row) + Math.Abs(goal.Coll - coll));
                }
            }
        }
        return path;
    }
}
