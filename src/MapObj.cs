/*
 * Value type that pairs a map object with its grid position and flags saying whether it is a floor
 * or an enemy. In the three-argument constructor, type 1 means floor, 2 means enemy, and any other
 * value means neither, matching the codes GetSurroundObj.registArray passes.
 */
using UnityEngine;

//床（MapChip）を指す
public struct MapObj
{
    public GameObject Obj;
    public Vector3 Pos;
    public bool isFloor;
    public bool isEnemy;

    public MapObj(GameObject obj, Vector3 pos)
    {
        Obj = obj;
        Pos = pos;
        isFloor = false;
        isEnemy = false;
    }

    public MapObj(GameObject obj, Vector3 pos, int type)
    {
        Obj = obj;
        Pos = pos;
        switch (type)
        {
            case (0):
                isFloor = false;
                isEnemy = false;
                break;
            case (1):
                isFloor = true;
                isEnemy = false;
                break;
            case (2):
                isFloor = false;
                isEnemy = true;
                break;
            default:
                isFloor = false;
                isEnemy = false;
                break;
        }
    }
}
