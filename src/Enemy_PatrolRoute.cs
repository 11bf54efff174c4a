/*
 * Holds an enemy's patrol route: Start turns the listed floor objects into points one unit above
 * them, and UpdateTargetPos advances the current point whenever the enemy stands on one, wrapping
 * from last to first; Enemy reads it through GetTargetPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_PatrolRoute : MonoBehaviour
{
    //順番に進んでいくようにリストで管理
    public List<GameObject> routeFloors;

    List<Vector3> routePositions;
    public bool randomMove;

    Vector3 currentTarget;

    // Start is called before the first frame update
    void Start()
    {
        routePositions = new List<Vector3>();
        foreach (GameObject item in routeFloors)
        {
            routePositions.Add(item.transform.position + new Vector3(0, 1, 0));
        }

        if(routePositions.Count != 0)
        {
            currentTarget = routePositions[0];
        }
    }

    public List<Vector3> GetRoutePositions()
    {
        return routePositions;
    }

    public void UpdateTargetPos()
    {
        if(routePositions.Count == 0)
        {
            return;
        }

        int PositionsCount = routePositions.Count;
        // Within 0.5 of point i the target becomes point i + 1, or point 0 after the last. Away
        // from every point the target is kept; if several are near, the last index wins.
        for(int i = 0; i < PositionsCount; i++)
        {
            if(Vector3.Distance(routePositions[i], transform.position) <= 0.5f)
            {
                if(i == routePositions.Count - 1)
                {
                    currentTarget = routePositions[0];
                    continue;
                }
                currentTarget = routePositions[i + 1];
            }
        }
    }

    public Vector3 GetTargetPos()
    {
        return currentTarget;
    }
}
