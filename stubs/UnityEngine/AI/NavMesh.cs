// Stand-in for UnityEngine.AI: the navigation mesh is the unit grid of the scene's static colliders.
// A cell can be walked when a static collider lies under it and none stands in it; a path is the
// shortest four-neighbour walk of such cells, as its corners (of equal walks, the one whose steps
// head most straight for the target, as a mesh path would), and an unreachable target gives the
// path to the reachable cell nearest it, as a partial path does.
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

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            List<Collider> statics = Engine.Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            float y = sourcePosition.y;
            bool Solid(int x, float h, int z) => statics.Any(c => c.Contains(new Vector3(x, h, z)));
            bool Walkable((int x, int z) c) => Solid(c.x, y - 1, c.z) && !Solid(c.x, y, c.z);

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
