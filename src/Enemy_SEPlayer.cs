/*
 * Plays enemy sound cues from the DiceEnemy_SFX cue sheet through a CriAtomExPlayer made in Start
 * and disposed in OnDestroy. Enemy calls Play_Move and Play_Attack, and each Play_ method picks a
 * cue index from enemyType before starting playback.
 */
using UnityEngine;
using CriWare;

//
//      エネミー効果音再生
//

public class Enemy_SEPlayer : MonoBehaviour
{
    //1=ゴーレム
    [SerializeField] int enemyType = 1;

    CriAtomExPlayer atomExPlayer;
    CriAtomExAcb atomAcb;

    CriAtomEx.CueInfo[] cueInfoList;

    void Start()
    {
        atomExPlayer = new CriAtomExPlayer();
        atomAcb = CriAtom.GetAcb("DiceEnemy_SFX");

        // The cue list is fetched once; the Play_ methods only index into it.
        cueInfoList = atomAcb.GetCueInfoList();
    }

    void Update()
    {

    }

    // The player is released with the enemy.
    void OnDestroy()
    {
        atomExPlayer.Dispose();
    }

    /// <summary>
    /// cueNum indexes the sheet's cue list in its stored order; an index past the end throws.
    /// </summary>
    public void PlaySE(int cueNum)
    {
        atomExPlayer.SetCue(atomAcb, cueInfoList[cueNum].name);
        atomExPlayer.Start();
    }

    /// <summary>
    /// エネミーの歩く効果音再生
    /// </summary>
    public void Play_Move()
    {
        // enemyType 0 uses cues 0 to 3 and type 1 uses 4 to 7, in move, attack, damage, death
        // order across the four methods. Any other type sets no cue before Start is called.
        switch (enemyType)
        {
            case 0: //スライム
                atomExPlayer.SetCue(atomAcb, cueInfoList[0].name);
                break;
            case 1: //ゴーレム
                atomExPlayer.SetCue(atomAcb, cueInfoList[4].name);
                break;
            default:
                break;
        }
        atomExPlayer.Start();
    }

    /// <summary>
    /// エネミーの攻撃効果音再生
    /// </summary>
    public void Play_Attack()
    {
        switch (enemyType)
        {
            case 0: //スライム
                atomExPlayer.SetCue(atomAcb, cueInfoList[1].name);
                break;
            case 1: //ゴーレム
                atomExPlayer.SetCue(atomAcb, cueInfoList[5].name);
                break;
            default:
                break;
        }
        atomExPlayer.Start();
    }

    /// <summary>
    /// 敵がダメージを受けた時の効果音再生
    /// </summary>
    public void Play_Damage()
    {
        switch (enemyType)
        {
            case 0: //スライム
                atomExPlayer.SetCue(atomAcb, cueInfoList[2].name);
                break;
            case 1: //ゴーレム
                atomExPlayer.SetCue(atomAcb, cueInfoList[6].name);
                break;
            default:
                break;
        }
        atomExPlayer.Start();
    }

    /// <summary>
    /// エネミーが倒された時の効果音再生
    /// </summary>
    public void Play_Death()
    {
        switch (enemyType)
        {
            case 0: //スライム
                atomExPlayer.SetCue(atomAcb, cueInfoList[3].name);
                break;
            case 1: //ゴーレム
                atomExPlayer.SetCue(atomAcb, cueInfoList[7].name);
                break;
            default:
                break;
        }
        atomExPlayer.Start();
    }

}
