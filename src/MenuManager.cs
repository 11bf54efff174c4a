/*
 * Runs the title menu scene. Start shows the title group, or stage select when the static flag is
 * set and then cleared. It creates a music player and an SE player and plays the cue at index 0.
 * Buttons switch between the two groups with UI sounds. LoadStage stops the music, plays the cue
 * at index 9 on the same player, waits 700 ms and loads the chosen stage. Both players are
 * disposed when the scene is destroyed.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using CriWare;

public class MenuManager : MonoBehaviour
{
    //ジャンル選択画面か、ステージセレクト画面かを切り替えるオブジェクト
    public GameObject MainTitleGroup;
    public GameObject StageSelectGroup;

    public System.Collections.Generic.List<SceneObject> stageObjects;

    // Set by GameManager.ReturnStageSelect so that the menu opens on stage select.
    public static bool OpenStageSelect;

    //音楽プレイヤー
    private CriAtomExPlayer atomExPlayer;   // プレイヤーの作成
    private CriAtomExPlayer atomExPlayer_SE;
    private CriAtomExAcb acb_music;     //音楽
    private CriAtomExAcb acb_UI;
    private CriAtomEx.CueInfo[] musicList;

    // Start is called before the first frame update
    void Start()
    {
        MainTitleGroup.SetActive(true);
        StageSelectGroup.SetActive(false);
        if (OpenStageSelect)
        {
            StageSelectGroup.SetActive(true);
            MainTitleGroup.SetActive(false);
            // Cleared after use, so the next visit to the menu opens on the title again.
            OpenStageSelect = false;
        }
        atomExPlayer = new CriAtomExPlayer();
        atomExPlayer_SE = new CriAtomExPlayer();
        acb_UI = CriAtom.GetAcb("DiceUI_SFX");
        acb_music = CriAtom.GetAcb("Dice_MUSIC");
        musicList = acb_music.GetCueInfoList();

        atomExPlayer.SetCue(acb_music, musicList[0].name);  
        atomExPlayer.Start();

    }

    // Update is called once per frame
    void Update()
    {

    }

    // The players are released when the menu is left.
    void OnDestroy()
    {
        atomExPlayer.Dispose();
        atomExPlayer_SE.Dispose();
    }

    public void StartStageSelect()
    {
        StageSelectGroup.SetActive(true);
        MainTitleGroup.SetActive(false);
        playUI_Select();
    }

    public void BackToMainTitle()
    {
        MainTitleGroup.SetActive(true);
        StageSelectGroup.SetActive(false);
        playUI_Cancel();
    }

    public async void LoadStage(int stageNum)
    {
        // stageNum is 1-based: 1 loads stageObjects[0]. Zero or negative values are logged and
        // ignored; values above the list count throw at the index.
        if(stageNum <= 0)
        {
            Debug.Log("LoadSceneError");
            return;
        }

        // The menu track is stopped first, and the same player then plays the selection cue.
        atomExPlayer.Stop();
        playSE_stageSelected();
        // The 700 ms delay lets the selection cue play before the scene changes.
        await Task.Delay(700);

        SceneManager.LoadScene(stageObjects[stageNum-1]);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    //外部音源セット
    public void playUI_Select()
    {
        atomExPlayer_SE.SetCue(acb_UI, "UI_Select");
        atomExPlayer_SE.Start();
    }

    public void playUI_Cancel()
    {
        atomExPlayer_SE.SetCue(acb_UI, "UI_Cansel");
        atomExPlayer_SE.Start();
    }

    public void playSE_stageSelected()
    {
        atomExPlayer.SetCue(acb_music, musicList[9].name);
        atomExPlayer.Start();
    }
}
