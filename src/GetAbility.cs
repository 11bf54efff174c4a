/*
 * Acts as a trigger on a player part. Touching an "Ability"-tagged item copies the item's
 * material, clears every ability flag, sets the one flag matching the item's exact name and plays
 * its sound. If the item has an Ability_ItemSpawner, the item taken before it respawns and the new
 * one is marked as taken. SetAbilityLimit attaches a counter face for limited abilities, and
 * UpdateAbilityLimit lowers it at each turn end and removes it at zero. Picking up a new item sets
 * limitedTurn to 0 and then calls UpdateAbilityLimit, which ends any running limit at once.
 */
using UnityEngine;

public class GetAbility : MonoBehaviour
{
    public bool haveAttack;
    public bool haveClimb;
    public bool haveDash;
    public bool haveRotate;
    public bool haveSlide;
    public bool haveRangeAttack;

    public bool isLimited;
    private GameObject limitedAbilityFace;                        //制限アビリティをプレイヤーにつけるやつ
    public GameObject limitedAbilityFace_Prefab;
    private int limitedTurn;

    private Material _material;
    private Player_SEPlayer SEPlayer;
    private GameObject gettedItem;
    // Start is called before the first frame update
    void Start()
    {
        // The sound player comes from the root object of this hierarchy.
        SEPlayer = transform.root.gameObject.GetComponent<Player_SEPlayer>();
        gettedItem = null;
        limitedAbilityFace = null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Ability"))
        {
            Debug.Log("GetAbility");
            GetAbilityItem(other.gameObject);
            _material = other.GetComponent<Renderer>().material;
            GetComponent<Renderer>().material = _material;
            // All flags are cleared first, so at most one ability is held. An item whose name
            // matches no case leaves every flag false.
            haveDash = false;
            haveAttack = false;
            haveClimb = false;
            haveRotate = false;
            haveSlide = false;
            haveRangeAttack = false;
            if (other.name == "DashAbility_Item")
            {
                haveDash = true;
                SEPlayer.playSE(Player_AudioWorkNameData.SE_Dash_01);
            }
            if (other.name == "AttackAbility_Item")
            {
                haveAttack = true;
                SEPlayer.playSE(Player_AudioWorkNameData.SE_PlayerAttack_01);
            }
            if (other.name == "RotateAbility_Item")
            {
                haveRotate = true;
                SEPlayer.playSE(Player_AudioWorkNameData.SE_Rotate_01);
            }
            if (other.name == "SlideAbility_Item")
            {
                haveSlide = true;
                SEPlayer.playSE(Player_AudioWorkNameData.SE_Slide_01);
            }
            if (other.name == "RangeAttackAbility_Item")
            {
                haveRangeAttack = true;
                SEPlayer.playSE(Player_AudioWorkNameData.SE_Bullet_01);
            }

            // With limitedTurn at 0, the update below drops it to -1, which ends any active limit
            // immediately.
            limitedTurn = 0;
            UpdateAbilityLimit();
        }
    }

    private void GetAbilityItem(GameObject item)
    {
        Ability_ItemSpawner spawner;
        if (item.TryGetComponent(out spawner))
        {
            // The previously taken item respawns before the new one is recorded. Items without a
            // spawner leave gettedItem unchanged.
            if(gettedItem != null)
            {
                gettedItem.GetComponent<Ability_ItemSpawner>().SpawnItem();
            }

            spawner.Getted();
            gettedItem = item;
        }
    }

    //制限アビリティが得られた時の制限ターン設定
    public void SetAbilityLimit(int turnNum)
    {
        limitedAbilityFace = Instantiate(limitedAbilityFace_Prefab, transform.position, transform.rotation);
        // Parented to this object, so the face follows it.
        limitedAbilityFace.transform.parent = transform;
        isLimited = true;
        limitedTurn = turnNum;
        Debug.Log("limitedTurn" + limitedTurn);
        // SetAbilityLimit(3) shows 3; each UpdateAbilityLimit then shows 2 and 1, and the call
        // that reaches 0 removes the face.
        limitedAbilityFace.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = "" + limitedTurn;
    }

    //ターン終了時に更新されていく制限ターン
    public void UpdateAbilityLimit()
    {
        if (!isLimited)
        {
            return;
        }

        limitedTurn -= 1;
        limitedAbilityFace.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text = "" + limitedTurn;

        if (limitedTurn <= 0)
        {
            //アビリティを失う処理
            Destroy(limitedAbilityFace);
            isLimited = false;
        }
    }
}
