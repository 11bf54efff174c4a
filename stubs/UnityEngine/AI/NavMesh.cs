// Stand-in for UnityEngine.AI: a path is the straight line from start to end, as its corners.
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

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
    }
}
