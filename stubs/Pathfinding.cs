// Stand-in for the A* path-finding library (namespace Pathfinding), a small working replacement:
// A* over 1-unit cells of the x-z plane, cells overlapping an active object tagged "Wall" blocked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}

	public class Seeker : MonoBehaviour
	{
		// Searches at once and calls back before returning: start, the cells' centres and end, or
		// error set when no route exists. The start and end cells are always open.
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			// Walls are read afresh on each call from objects tagged Wall, each sized by its
			// scale; the library instead searches a graph scanned beforehand, which sees a change
			// only when rescanned or updated.
			Bounds[] walls = GameObject.FindGameObjectsWithTag("Wall").Select(w => new Bounds(w.transform.position, w.transform.localScale)).ToArray();
			(int x, int z) from = Cell(start), to = Cell(end);
			int minX = Math.Min(from.x, to.x), maxX = Math.Max(from.x, to.x), minZ = Math.Min(from.z, to.z), maxZ = Math.Max(from.z, to.z);
			foreach (Bounds wall in walls)
			{
				minX = Math.Min(minX, Mathf.FloorToInt(wall.center.x - wall.size.x / 2));
				maxX = Math.Max(maxX, Mathf.FloorToInt(wall.center.x + wall.size.x / 2));
				minZ = Math.Min(minZ, Mathf.FloorToInt(wall.center.z - wall.size.z / 2));
				maxZ = Math.Max(maxZ, Mathf.FloorToInt(wall.center.z + wall.size.z / 2));
			}

			Func<(int x, int z), bool> open = c => c == from || c == to || (c.x >= minX && c.x <= maxX && c.z >= minZ && c.z <= maxZ
				&& !walls.Any(w => Math.Abs(c.x + 0.5f - w.center.x) * 2 < w.size.x + 1 && Math.Abs(c.z + 0.5f - w.center.z) * 2 < w.size.z + 1));
			Func<(int x, int z), float> estimate = c => Math.Max(Math.Abs(c.x - to.x), Math.Abs(c.z - to.z)) + 0.41421f * Math.Min(Math.Abs(c.x - to.x), Math.Abs(c.z - to.z));

			Dictionary<(int, int), float> cost = new Dictionary<(int, int), float> { [from] = 0 };
			Dictionary<(int, int), (int, int)> cameFrom = new Dictionary<(int, int), (int, int)>();
			PriorityQueue<(int x, int z), float> frontier = new PriorityQueue<(int x, int z), float>();
			frontier.Enqueue(from, estimate(from));
			Path path = new Path { error = true };
			while (frontier.Count > 0)
			{
				(int x, int z) cell = frontier.Dequeue();
				if (cell == to)
				{
					path.error = false;
					for ((int x, int z) c = to; ; c = cameFrom[c])
					{
						path.vectorPath.Insert(0, new Vector3(c.x + 0.5f, start.y, c.z + 0.5f));
						if (c == from) break;
					}
					path.vectorPath.Insert(0, start);
					path.vectorPath.Add(end);
					break;
				}
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dz = -1; dz <= 1; dz++)
					{
						(int x, int z) next = (cell.x + dx, cell.z + dz);
						float step = cost[cell] + (dx != 0 && dz != 0 ? 1.41421f : 1f);
						if ((dx != 0 || dz != 0) && open(next) && (!cost.ContainsKey(next) || step < cost[next]))
						{
							cost[next] = step;
							cameFrom[next] = cell;
							frontier.Enqueue(next, step + estimate(next));
						}
					}
				}
			}
			callback(path);
			return path;
		}

		static (int, int) Cell(Vector3 point)
		{
			return (Mathf.FloorToInt(point.x), Mathf.FloorToInt(point.z));
		}
	}
}

namespace Pathfinding.Util
{
	public struct Guid
	{
		System.Guid value;

		public static Guid NewGuid()
		{
			return new Guid { value = System.Guid.NewGuid() };
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
