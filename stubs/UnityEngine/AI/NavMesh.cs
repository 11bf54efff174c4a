// Stand-in for UnityEngine.AI: the navigation mesh is the unit grid of the scene's static colliders.
// A cell can be walked when a static collider lies under it and none stands in it; a path is the
// shortest four-neighbour walk of such cells, as its corners (of equal walks, the one whose steps
// head most straight for the target, as a mesh path would), and an unreachable target gives the
// path to the reachable cell nearest it, as a partial path does. A point on a floor's top stands in
// the cell above that floor. As a baked mesh is, the cells are taken once for each loaded scene, as
// it stands when it is loaded (a reload takes them afresh): a floor that falls later stays walkable.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        internal Vector3[] corners = new Vector3[0];

        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = System.Math.Min(results.Length, corners.Length);
            System.Array.Copy(corners, results, n);
            return n;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        static readonly (int x, int z)[] Steps = { (-1, 0), (1, 0), (0, -1), (0, 1) };
        static List<(Vector3 min, Vector3 max)> baked = new List<(Vector3, Vector3)>();

        internal static void Bake()
        {
            baked = new List<(Vector3, Vector3)>();
            foreach (Collider c in Engine.Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == null))
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                baked.Add((min, max));
            }
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            float y = sourcePosition.y, level = System.MathF.Floor(y + 0.5f);
            bool Solid(int x, float h, int z) => baked.Any(b => b.min.x < x && x < b.max.x && b.min.y < h && h < b.max.y && b.min.z < z && z < b.max.z);
            bool Walkable((int x, int z) c) => Solid(c.x, level - 1, c.z) && !Solid(c.x, level, c.z);

            var start = (x: (int)System.MathF.Round(sourcePosition.x), z: (int)System.MathF.Round(sourcePosition.z));
            var goal = (x: (int)System.MathF.Round(targetPosition.x), z: (int)System.MathF.Round(targetPosition.z));
            float Distance((int x, int z) c) => (new Vector3(c.x - goal.x, 0, c.z - goal.z)).magnitude;

            var from = new Dictionary<(int x, int z), (int x, int z)> { [start] = start };
            var queue = new Queue<(int x, int z)>();
            queue.Enqueue(start);
            var best = start;
            while (queue.Count > 0 && best != goal)
            {
                var cell = queue.Dequeue();
                if (Distance(cell) < Distance(best)) best = cell;
                foreach (var next in Steps.Select(s => (x: cell.x + s.x, z: cell.z + s.z)).OrderBy(Distance))
                {
                    if (from.ContainsKey(next) || !Walkable(next)) continue;
                    from[next] = cell;
                    queue.Enqueue(next);
                }
            }

            var cells = new List<Vector3>();
            for (var c = best; c != start; c = from[c]) cells.Add(new Vector3(c.x, y, c.z));
            if (cells.Count == 0) cells.Add(new Vector3(start.x, y, start.z));
            cells.Add(sourcePosition);
            cells.Reverse();
            path.corners = cells.ToArray();
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
    }
}
