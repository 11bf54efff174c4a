/*
 * Short-lived probe that lives at most 0.1 s; on its first trigger contact it registers its
 * position with the parent's GetSurroundObj if the collider is a Floor or Enemy, then destroys
 * itself either way.
 */
using UnityEngine;

public class ObjGetter : MonoBehaviour
{
    public bool getAny; //オブジェクト取得に成功したらtrue
    public GameObject gettedObj;
    [SerializeField]private GameObject Parent;

    // Start is called before the first frame update
    private void Start()
    {
        Invoke("DestroyThis", 0.1f);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {

       if(other.CompareTag("Floor") || other.CompareTag("Enemy")) {
            getAny = true;
            gettedObj = other.gameObject;

            //ボールの情報配列に登録する
            this.Parent.GetComponent<GetSurroundObj>().registArray(this.gameObject, this.transform.position);

            //自身を削除する.
            Destroy(this.gameObject);
        }else{
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Must be called before a trigger contact, since a Floor or Enemy hit dereferences Parent.
    /// </summary>
    public void SetParent(GameObject _parent) { this.Parent = _parent; }

    private void DestroyThis() { Destroy(this.gameObject); }
}
