using System.Collections.Generic;

/// <summary>
/// A ball in its type's Graph; Links are the balls of that type it touches, each linked both ways
/// once.
/// </summary>
public class GraphNode
{
	public Ball ball;
	public bool Visited;
	public List<GraphNode> Links = new List<GraphNode>();

	public GraphNode(Ball ball)
	{
		this.ball = ball;
	}

	public void AddEdge(GraphNode node)
	{
		if (node == this)
			return;
		if (!Links.Contains(node))
			Links.Add(node);
		if (!node.Links.Contains(this))
			node.Links.Add(this);
	}

	public void RemoveEdge(GraphNode node)
	{
		Links.Remove(node);
		node.Links.Remove(this);
	}
}
