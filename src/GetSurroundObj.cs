/*
 * Scans a grid of cells around a start point one unit below this object. It spawns
 * objectGetterPrefab at each cell and gives each ObjGetter this object as parent. registArray
 * files a getter's gettedObj into the floor or enemy list by tag. SearchObj and SearchPoint both
 * start fresh lists, which fill as getters register. SetSearchRange sets the start point and
 * extents used by the next SearchObj.
 */
using System.Collections.Generic;
using UnityEngine;

//自身を起点に周囲の床を取得する
public class GetSurroundObj : MonoBehaviour
{
    public GameObject objectGetterPrefab;
    public int xLen;   //プレイヤーxサイズ+xLen*2
    public int zLen;   //プレイヤーzサイズ+zLen*2
    public int yLen;   //プレイヤーyサイズ+yLen*2
    [SerializeField]
    private List<MapObj> array_SurroundFloorList;
    [SerializeField]
    private List<MapObj> array_SurroundEnemyList;
    private MapObj gettedObj;


    private Vector3 startPos;
    [SerializeField]
    private bool Cross;

    // Start is called before the first frame update
    void Start()
    {
        // The search centre sits one unit below this object's position.
        startPos = transform.position + new Vector3(0, -1, 0);
        SearchObj();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SearchObj()
    {
        array_SurroundFloorList = new List<MapObj>();
        array_SurroundEnemyList= new List<MapObj>();
        float x = 0;
        float y = 0;
        float z = 0;

        // Cross mode checks only the x row and the z row through the centre at each height. Each
        // layer covers (2·xLen+1) + 2·zLen cells, with z = 0 skipped because the x row already
        // covers it. With 1,1,1 that is 5 cells per layer, 15 in all.
        if (Cross)
        {
            //startPos地点の判定とプラス1とマイナス1の判定は取られる。
            
            for (y = -yLen; y <= yLen; y++)
            {
                for (x = -xLen; x <= xLen; x++)
                {
                    Vector3 checkPos = new Vector3(startPos.x + x, startPos.y + y, startPos.z);
                    CheckObj(checkPos);
                }
                for (z = -zLen; z <= zLen; z++)
                {
                    if(z == 0)
                    {
                        continue;
                    }
                    Vector3 checkPos = new Vector3(startPos.x, startPos.y + y, startPos.z + z);
                    CheckObj(checkPos);
                }
            }
        }
        else
        {
            //startPos地点の判定とプラス1とマイナス1の判定は取られる。

            for (y = -yLen; y <= yLen; y++)
            {
                // The full box covers (2·xLen+1)(2·yLen+1)(2·zLen+1) cells, which is 27 for 1,1,1.
                for (x = -xLen; x <= xLen; x++)
                {
                    for (z = -zLen; z <= zLen; z++)
                    {
                        Vector3 checkPos = new Vector3(startPos.x + x, startPos.y + y, startPos.z + z);
                        CheckObj(checkPos);
                    }
                }
            }
        }
    }

    //指定したポイントのみ
    public void SearchPoint(Vector3 point)
    {
        array_SurroundFloorList = new List<MapObj>();
        array_SurroundEnemyList = new List<MapObj>();
        // Resets the cached result to the default struct.
        gettedObj = new MapObj();
        
        CheckObj(point);
    }

    private void CheckObj(Vector3 checkPos)
    {
        // Creates one getter instance per checked cell; this method does not destroy it.
        GameObject instance = Instantiate(objectGetterPrefab, checkPos, Quaternion.identity);
        instance.GetComponent<ObjGetter>().SetParent(gameObject);
    }

    public void registArray(GameObject Obj, Vector3 registPos)
    {
        GameObject _obj = Obj.GetComponent<ObjGetter>().gettedObj;
        // Objects with other tags are ignored. Type 1 marks a floor and type 2 an enemy in MapObj.
        if (_obj.CompareTag("Floor"))
        {
            array_SurroundFloorList.Add(new MapObj(_obj, registPos, 1));
            return;
        }
        if (_obj.CompareTag("Enemy"))
        {
            array_SurroundEnemyList.Add(new MapObj(_obj, registPos, 2));
            return;
        }
    }

    //初期検索範囲を設定する。
    public void SetSearchRange(int x, int y, int z, bool cross)
    {
        // This overload recomputes the centre from the current position, while the next one takes
        // an explicit centre.
        startPos = transform.position + new Vector3(0, -1, 0);
        Cross = cross;
        xLen = x;
        yLen = y;
        zLen = z;
    }

    public void SetSearchRange(Vector3 startPos, int x, int y, int z, bool cross)
    {
        this.startPos = startPos;
        Cross = cross;
        xLen = x;
        yLen = y;
        zLen = z;
    }

    //デフォルトの3x3x3に設定する
    public void SetSearchRange()
    {
        // Resets only the extents and the centre; Cross keeps its current value.
        xLen = 1;
        yLen = 1;
        zLen = 1;
        startPos = transform.position + new Vector3(0, -1, 0);
    }

    public List<MapObj> GetSearchedFloors()
    {
        return array_SurroundFloorList;
    }

    public MapObj GetSerchedFloor()
    {
        // Needs at least one registered floor, since index 0 of an empty list throws.
        gettedObj = array_SurroundFloorList[0];
        return gettedObj;
    }

    public List<MapObj> GetSerchedEnemies()
    {
        return array_SurroundEnemyList;
    }
}
