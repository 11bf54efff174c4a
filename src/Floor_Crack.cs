/*
 * Runs one breakable floor tile made of rock or snow. Each step reported through AddStepNum raises
 * a counter, plays a vibration sound and shakes the tile. When the counter reaches crackStepNum,
 * the tile falls: at once if immediateFall is set, otherwise at the next TurnProcess. After
 * falling, TurnProcess counts turns down on a CountBox and then rebuilds the tile. Start must have
 * run first, because the player and the rock instance are looked up there.
 */
using UnityEngine;
using DG.Tweening;

public class Floor_Crack : MonoBehaviour
{
    public enum Type
    {
        Rock,
        Snow,
    }

    [SerializeField]
    private int crackStepNum = 1;
    public GameObject crackRockPrefab;
    public GameObject rebornTimeObjPrefab;
    private GameObject crackRock;
    private GameObject rebornTimeObj;
    private Rigidbody crackRockRb;
    [SerializeField]
    private int untilRebornTime = 10;
    private bool immediateFall;
    private int untilReborn;
    private int stepNum;
    private bool falled;
    private GameObject player;

    [SerializeField] private Type type;

    // Start is called before the first frame update
    void Start()
    {
        //ひび割れ岩用
        GetComponent<MeshRenderer>().enabled = false;

        // The rock is made a child, so the shake tween on this transform moves it too.
        crackRock = Instantiate(crackRockPrefab, transform);
        crackRockRb = crackRock.GetComponent<Rigidbody>();

        stepNum = 0;
        falled = false;

        // The player is found by tag only to reach its Player_SEPlayer for sounds.
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
    }
    
    private void OnTriggerExit(Collider other)
    {
    }

    public void AddStepNum()
    {
        // Once fallen, steps are ignored until TurnProcess rebuilds the tile.
        if (falled)
        {
            return;
        }

        stepNum++;
        Debug.Log(gameObject.name + " stepNum " + stepNum);
        if(type == Type.Rock)
        {
            player.GetComponent<Player_SEPlayer>().playSE(Player_AudioWorkNameData.SE_RockVibration_01);
        }
        else
        {
             player.GetComponent<Player_SEPlayer>().playSE(Player_AudioWorkNameData.SE_SnowVibration_01);
        }

        // Shakes for 0.45 s with strength 0.06 and vibrato 18, without snapping or fade-out.
        transform.DOShakePosition(0.45f, 0.06f, 18, 4f, false, false);

        // Without immediateFall, a tile that has reached the count waits for TurnProcess to drop
        // it at turn end.
        if(stepNum == crackStepNum && immediateFall == true)
        {
            Fall();
           
        }
    }
    
    public void TurnProcess()
    {
        if (stepNum == crackStepNum && !falled)
        {
            Fall();
        }
        else if (falled)
        {
            // Each turn after the fall lowers the count and shows the new value; reaching 0
            // restores the tile.
            untilReborn -= 1;
            rebornTimeObj.GetComponent<CountBox>().SetCount(untilReborn);
            if (untilReborn == 0)
            {
                Destroy(rebornTimeObj);

                // Rebuilding reverses Fall: the collider is back on, a fresh rock is spawned and
                // the counters restart from zero.
                GetComponent<Collider>().enabled = true;

                crackRock = Instantiate(crackRockPrefab, transform);
                crackRockRb = crackRock.GetComponent<Rigidbody>();

                stepNum = 0;
                falled = false;
            }
        }
    }

    private void Fall()
    {
        if (falled)
        {
            return;
        }

        if (type == Type.Rock)
        {
            player.GetComponent<Player_SEPlayer>().playSE(Player_AudioWorkNameData.SE_RockBreak_01);
        }
        else
        {
            player.GetComponent<Player_SEPlayer>().playSE(Player_AudioWorkNameData.SE_SnowBreak_01);
        }

        // With the collider off, the tile no longer takes part in contacts while it is down.
        GetComponent<Collider>().enabled = false;

        // Hands the rock over to physics so it drops under gravity.
        crackRockRb.isKinematic = false;
        crackRockRb.useGravity = true;

        rebornTimeObj = Instantiate(rebornTimeObjPrefab, transform);
        untilReborn = untilRebornTime;
        rebornTimeObj.GetComponent<CountBox>().SetCount(untilReborn);

        falled = true;

        // Only the reference is cleared here; the rebuild in TurnProcess instantiates a new rock.
        crackRock = null;
    }
}
