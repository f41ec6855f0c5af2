/*
 * Maps each Ball to a GraphNode and lets callers add, link, unlink and remove balls. EdgeCount
 * walks depth-first over Links from FirstNode, counts every node reached, and stores that number
 * in Count as well as returning it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Graph{
	
	public IDictionary<Ball, GraphNode> Nodes;
	Stack<GraphNode> stack = new Stack<GraphNode>();
	
	public int Count;
	
	/// <summary>
	/// Starts as a node for a null ball that is not in Nodes, so EdgeCount on an empty graph still
	/// counts this one node and returns 1.
	/// </summary>
	GraphNode FirstNode = new GraphNode(null);
	
	public bool isDestroyed;
		
	public Graph()
	{
		Nodes = new Dictionary<Ball, GraphNode>();
	}
	
	public void AddNode( Ball ball )
	{
		GraphNode newNode = new GraphNode(ball);
		// Dictionary.Add throws if the same ball is added twice.
		Nodes.Add(ball, newNode);
		FirstNode = newNode;
	}
	
	public void RemoveNode( Ball ball )
	{
		GraphNode node;
		if (Nodes.TryGetValue(ball, out node))
			while (node.Links.Count > 0)
				node.RemoveEdge(node.Links[0]);
		Nodes.Remove(ball);
		// A traversal starts from a ball that is still in the graph.
		if (FirstNode == node)
			foreach (GraphNode n in Nodes.Values)
			{
				// Picks whichever node the dictionary enumerates first; if no nodes remain,
				// FirstNode keeps the removed node.
				FirstNode = n;
				break;
			}
	}
	
	public void LinkBalls(Ball bal1, Ball bal2)
	{
		// Throws KeyNotFoundException if either ball was never added.
		Nodes[bal1].AddEdge(Nodes[bal2]);
	}
	
	public void UnLinkBalls(Ball bal1, Ball bal2)
	{
		Nodes[bal1].RemoveEdge(Nodes[bal2]);
	}
	
	public int BallsCount()
	{
		return Nodes.Keys.Count;
	}
	
	public int EdgeCount()
	{
		foreach(GraphNode o in Nodes.Values)
		{
			o.Visited = false; // reset visited						
		}
		
		int ballsCount = 0;
		
		// Nodes are marked Visited when pushed, so each node is counted and pushed once, even when
		// several links lead to it.
		stack.Push(FirstNode);
		
		FirstNode.Visited = true;
		ballsCount += 1;
		
		while(stack.Count > 0)
		{	
			GraphNode node = stack.Pop();
			foreach(GraphNode v in node.Links)
			{
				if(!v.Visited)
				{
					ballsCount += 1;
					stack.Push(v);
					v.Visited = true;
				}
			}
		}
		Count = ballsCount;
		return ballsCount;
	}
}
