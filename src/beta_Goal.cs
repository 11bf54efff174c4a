/*
 * Goal clears the stage by calling StageClear on the GameManager of the object tagged
 * "GameController". Start finds that object and replaces whatever was assigned to the serialized
 * field.
 */
using UnityEngine;

//ゴールに行くと次のステージに行けるそれだけ
public class beta_Goal : MonoBehaviour
{
    #region//■SerializeVariable
    [SerializeField]
    GameObject GM_Obj;
    #endregion

    #region ■PrivateVariable
    GameManager GM;
    #endregion

    #region ■Default-Method
    // Start is called before the first frame update
    void Start()
    {
        GM_Obj = GameObject.FindGameObjectWithTag("GameController");
        GM = GM_Obj.GetComponent<GameManager>();
    }
    #endregion

    #region ■SubMethod
    public void Goal()
    {
        GM.StageClear();
    }

    #endregion
}
