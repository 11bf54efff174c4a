/*
 * Implements a slide ability that moves the object one cell without rolling it. A press of
 * "Ability", while Active and input control are on, toggles an armed state and sets the
 * GetSurroundObj search range. While armed, the first direction that CubeRotate_fix still allows
 * starts a one-unit tween along X or Z. SlideProcess then runs at once to disarm, start the turn
 * and play the sound. The tween's completion callback later clears inUse, applies coolTime and
 * refreshes the surroundings from the new cell.
 */
using DG.Tweening;
using UnityEngine;

public class Ability_Slide : MonoBehaviour
{
    public bool Active;

    [SerializeField]
    private float SlideTime = 0.5f;

    //能力を使ってるかどうか
    private bool SlideON = false;

    private CubeRotate_fix cubeRotate;

    private GameObject turnManager_obj;
    private TurnManager turnManager;

    private AbilityTrigger trigger;

    //使用中のエフェクト
    public Material mat;

    //能力を使い終わったときのクールタイム
    public int coolTime = 1;

    private Player_InputAxis pInput;

    private Player_SEPlayer SEPlayer;

    // Start is called before the first frame update
    void Start()
    {
        cubeRotate = GetComponent<CubeRotate_fix>();

        turnManager_obj = GameObject.Find("TurnManager");
        turnManager = turnManager_obj.GetComponent<TurnManager>();

        trigger = GetComponent<AbilityTrigger>();

        pInput = GetComponent<Player_InputAxis>();

        SEPlayer = GetComponent<Player_SEPlayer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Ability") && Active && pInput.control)
        {
            if (!SlideON)
            {
                SlideON = true;
                GetComponent<GetSurroundObj>().SetSearchRange(1, 0, 1, true);

                trigger.ReadyAbilityON(mat);
            }
            else
            {
                SlideON = false;
                GetComponent<GetSurroundObj>().SetSearchRange();
                trigger.EndAbility();
            }
            
        }
        // Runs after the button check, so the press that arms the ability and a held direction can
        // slide in the same frame.
        if(Active && SlideON)
        {
            Slide();
        }
    }

    //管理クラスから呼び出されたらOK
    public void Slide()
    {
        if (!SlideON)//能力が効いていなかったらreturn
        {
            return;
        }
        float h = pInput.h;
        float v = pInput.v;

        //前
        if (v == 1 && cubeRotate.forward)
        {
            // A direction needs input at exactly ±1 and its CubeRotate_fix flag; a blocked
            // direction does nothing and leaves the ability armed.
            this.transform.DOMoveZ(this.transform.position.z + 1, SlideTime).SetEase(Ease.OutSine).OnComplete(() =>
            {
                trigger.inUse = false;

                //クールタイムを設定
                trigger.EndAbility(coolTime);

                cubeRotate.rotateEndProcess();
            });

            // Clears SlideON right away, so Update stops calling Slide while the tween is still
            // running.
            SlideProcess();
        }
        //後
        else if (v == -1 && cubeRotate.back)
        {
            this.transform.DOMoveZ(this.transform.position.z + -1, SlideTime).SetEase(Ease.OutSine).OnComplete(() =>
            {
                trigger.inUse = false;

                //クールタイムを設定
                trigger.EndAbility(coolTime);

                cubeRotate.rotateEndProcess();
            });

            SlideProcess();
        }
        //左
        else if (h == -1 && cubeRotate.left)
        {
            this.transform.DOMoveX(this.transform.position.x + -1, SlideTime).SetEase(Ease.OutSine).OnComplete(() =>
            {
                trigger.inUse = false;

                //クールタイムを設定
                trigger.EndAbility(coolTime);

                cubeRotate.rotateEndProcess();
            });

            SlideProcess();

        }
        //右
        else if (h == 1 && cubeRotate.right)
        {
            this.transform.DOMoveX(this.transform.position.x + 1, SlideTime).SetEase(Ease.OutSine).OnComplete(() =>
            {
                trigger.inUse = false;

                //クールタイムを設定
                trigger.EndAbility(coolTime);

                cubeRotate.rotateEndProcess();
            });

            SlideProcess();
        }
    }

    private void SlideProcess()
    {
        trigger.inUse = true;

        cubeRotate.SetRotateDir(Vector3.zero);

        Active = false;

        SlideON = false;
        turnManager.StartCoroutine("TurnProcess");
        GetComponent<GetSurroundObj>().SetSearchRange();

        // This call still sees the position from before the move; the completion callback calls
        // rotateEndProcess again once the object reaches the new cell.
        cubeRotate.rotateEndProcess();

        SEPlayer.stopSE();
        SEPlayer.playSE(Player_AudioWorkNameData.SE_Slide_01);
    }
}
