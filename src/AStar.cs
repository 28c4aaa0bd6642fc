/*
 * Finds a shortest chain of linked circles with A*, using the straight distance between centres
 * both as step cost and as estimate. The G, H, F scores and parent links live on the Circle
 * objects themselves, so every search overwrites them; a circle's values are reset when it first
 * joins the open list, so leftovers from an earlier search do not matter.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStar : MonoBehaviour {

	/// <summary>
	/// The path from start to target, both included, over connectedCircles; an empty list when
	/// there is none. Cost and estimate are the distances between centres.
	/// </summary>
	public List<Circle> Search(Circle start, Circle target)
	{
		List<Circle> open = new List<Circle>();
		List<Circle> closed = new List<Circle>();

		start.aStarG = 0;
		start.aStarH = Vector2.Distance(start.currentPos, target.currentPos);
		start.aStarF = start.aStarH;
		start.aStarParent = null;
		open.Add(start);

		while (open.Count > 0)
		{
			// A linear scan picks the lowest F; on a tie the circle added to open earliest wins.
			Circle current = open[0];
			foreach (Circle circ in open)
			{
				if (circ.aStarF < current.aStarF)
				{
					current = circ;
				}
			}

			if (current == target)
			{
				List<Circle> path = new List<Circle>();
				// Walks parent links back from the target; clearing the start's parent above is
				// what ends this walk, and a search from a circle to itself returns just that
				// circle.
				for (Circle circ = target; circ != null; circ = circ.aStarParent)
				{
					path.Insert(0, circ);
				}
				return path;
			}

			open.Remove(current);
			closed.Add(current);

			foreach (Circle next in current.connectedCircles)
			{
				if (closed.Contains(next))
				{
					continue;
				}
				float g = current.aStarG + Vector2.Distance(current.currentPos, next.currentPos);
				if (open.Contains(next))
				{
					if (g >= next.aStarG)
					{
						continue;
					}
				}
				else
				{
					open.Add(next);
				}
				next.aStarParent = current;
				next.aStarG = g;
				next.aStarH = Vector2.Distance(next.currentPos, target.currentPos);
				next.aStarF = g + next.aStarH;
			}
		}
		return new List<Circle>();
	}
}
