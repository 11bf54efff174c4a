/*
 * Plays the player's sound effects through CRI Atom players. Start creates three CriAtomExPlayers,
 * loads the "Dice_SFX" cue sheet, and reads its cue list. Every play method picks a cue by index
 * into that list, so Start must run before any call. The main player handles playSE, the fade
 * variants, the stops and playError, so envelope settings left by one call carry into the next.
 * The bark player handles the bark cue and its AISAC. OnDestroy disposes all three players.
 */
using UnityEngine;
using CriWare;
using DG.Tweening;

public class Player_SEPlayer : MonoBehaviour
{
    #region //■PrivateVariable
    CriAtomExPlayer atomExPlayer;
    CriAtomExPlayer barkPlayer;
    CriAtomExPlayer fadePlayer;
    CriAtomExAcb atomAcb;
    /// <summary>
    /// Cue order comes from the loaded cue sheet, and callers' indices refer into it; an index past
    /// its end throws.
    /// </summary>
    CriAtomEx.CueInfo[] cueInfoList;
    #endregion

    #region    //■Default-Method
    // Start is called before the first frame update
    void Start()
    {
        //プレイヤーの作成
        atomExPlayer = new CriAtomExPlayer();
        fadePlayer = new CriAtomExPlayer();
        barkPlayer = new CriAtomExPlayer();
        //サウンドデータの取得
        atomAcb = CriAtom.GetAcb("Dice_SFX");

        //cue-info定義
        cueInfoList = atomAcb.GetCueInfoList();
    }

    // Update is called once per frame
    void Update()
    {
    }

    // The players are released with the component.
    void OnDestroy()
    {
        atomExPlayer.Dispose();
        fadePlayer.Dispose();
        barkPlayer.Dispose();
    }
    #endregion

    #region //■SEMethod
    public CriAtomExPlayback playSE(int cueNum)
    {
        atomExPlayer.SetCue(atomAcb, cueInfoList[cueNum].name);
        // Zeroing both envelope times clears any fade-in or fade-out left by the fade methods.
        atomExPlayer.SetEnvelopeReleaseTime(0);
        atomExPlayer.SetEnvelopeAttackTime(0);
        CriAtomExPlayback playback = atomExPlayer.Start();

        return playback;
    }

    //フェードインでSE再生
    public CriAtomExPlayback playSE_Fade(int cueNum,float miriSecond)
    {
        atomExPlayer.SetCue(atomAcb, cueInfoList[cueNum].name);
        atomExPlayer.SetEnvelopeReleaseTime(0);
        // The attack time, in milliseconds, sets the fade-in length for this start.
        atomExPlayer.SetEnvelopeAttackTime(miriSecond);
        atomExPlayer.UpdateAll();

        CriAtomExPlayback playback = atomExPlayer.Start();

        return playback;
    }
    
    //吠えるSE再生
    public CriAtomExPlayback playSE_Bark()
    {
        // Cue 1 plays when the object faces straight down, otherwise cue 0; Unity's Vector3
        // equality tolerates tiny float error.
        if (this.transform.forward == -Vector3.up){
			barkPlayer.SetCue(atomAcb, cueInfoList[1].name);
        }
        else{ 
            barkPlayer.SetCue(atomAcb, cueInfoList[0].name);
        }
        CriAtomExPlayback playback = barkPlayer.Start();

        return playback;
    }
    

    //再生されているすべてのサウンドの停止
    public void stopSE()
    {
        // Stops only the main player; bark sounds keep playing.
        atomExPlayer.Stop();
    }

    //SE(指定したプレイバック)の停止
    public void stopSE(CriAtomExPlayback playback)
    {
        playback.Stop();
        atomExPlayer.Update(playback);
    }

    //フェードアウトで停止
    public void stopSE_Fade(CriAtomExPlayback playback,float miriSecond)
    {
        // The release time reaches the playback before it stops, and stays set after this call
        // until the next playSE resets it.
        atomExPlayer.SetEnvelopeReleaseTime(miriSecond);
        atomExPlayer.Update(playback);
        playback.Stop();
    }

    //フェードアウトで停止
    public void stopSE_Fade(float miriSecond){
        // Fades out every sound on the main player. As with the other overload, the release time
        // stays set until playSE or playSE_Fade resets it to zero.
        atomExPlayer.SetEnvelopeReleaseTime(miriSecond);
        atomExPlayer.UpdateAll();
        atomExPlayer.Stop();
    }
    
    //吠えAISAC付与
    public void SetBarkAisac(){

        // RemoveBarkAisac sets this same control back to 0; UpdateAll applies the value to the
        // bark player.
        barkPlayer.SetAisacControl("AisacControl_01",0.15f);
        barkPlayer.UpdateAll();
        Debug.Log("SetAISAC");
    }
    //吠えAISAC解除
    public void RemoveBarkAisac(){

        barkPlayer.SetAisacControl("AisacControl_01",0);
        barkPlayer.UpdateAll();
        Debug.Log("REMOVEAISAC");
    }
#endregion

#region//■Subroutine
public void playError(){
    
    // The error cue starts only when the main player's status is not Playing, so it never cuts in
    // over a running effect.
    if(atomExPlayer.GetStatus()!=CriAtomExPlayer.Status.Playing){
        playSE(3);
    }
}
	
#endregion
}
