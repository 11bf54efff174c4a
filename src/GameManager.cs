/*
 * Runs a stage scene. Start wires up the player, the UI groups and the CRI Atom players, then
 * starts the StartLevel coroutine, which starts the BGM, plays the intro and gives back control.
 * Update toggles the pause menu on the "menu" button. Public methods handle stage clear, game
 * over, scene changes, volume sliders and UI sounds. The music player, the current cue number, the
 * playback handle and both volumes are static, so they survive scene loads: music keeps playing
 * across a restart and volumes persist. Pause and the option panel shape the music through one
 * AISAC control.
 */
using System.Threading.Tasks;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CriWare;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private int bgmCueNum = 2;

    /// <summary>
    /// Static so slider values carry into the next stage; Start applies them to the categories and
    /// sliders.
    /// </summary>
    private static float musicVolume = 1.0f;
    private static float soundVolume = 1.0f;

    private GameObject player;
    private GameObject playerCanvas;
    private Player_InputAxis pInput;
    private ResultController resultController;

    [SerializeField] private GameObject MenuUI;
    [SerializeField] private GameObject pauseMenuGroup;
    [SerializeField] private GameObject stageClearGroup;
    [SerializeField] private GameObject gameOverGroup;
    [SerializeField] private GameObject optionGroup;
    [SerializeField] private GameObject musicSlider;
    [SerializeField] private GameObject soundSlider;
    [SerializeField] private GameObject scoreSlider;

    //SEプレイヤー
    private static CriAtomExPlayer atomExPlayer_music;
    private CriAtomExPlayer atomExPlayer_SE;
    private CriAtomExAcb atomAcb;       //音楽
    private CriAtomExAcb acb_UI;
    private CriAtomEx.CueInfo[] cueInfoList;
    /// <summary>
    /// Remembers which cue index is playing, so StartLevel can tell whether the new stage needs a
    /// different track.
    /// </summary>
    private static int currentBGMCueNum;

    /// <summary>
    /// Static handle of the running BGM, kept across scene loads for the status check in
    /// StartLevel.
    /// </summary>
    private static CriAtomExPlayback bgmPlayback;

    private bool inPause;

    void Start()
    {
        Time.timeScale = 1.0f;
        player = GameObject.FindWithTag("Player");
        pInput = player.GetComponent<Player_InputAxis>();
        // The player's third child is taken as its canvas; it stays hidden until StartLevel
        // finishes.
        playerCanvas = player.transform.GetChild(2).gameObject;
        playerCanvas.SetActive(false);
        resultController = GetComponent<ResultController>();

        stageClearGroup.SetActive(false);
        gameOverGroup.gameObject.SetActive(false);

        MenuUI.SetActive(false);
        inPause = false;

        // Only the first stage creates the music player. Later stages reuse it and reset the AISAC
        // control to 0, the value playUI_PauseClose also sets.
        if (atomExPlayer_music == null)
        {
            atomExPlayer_music = new CriAtomExPlayer();
        }
        else
        {
            atomExPlayer_music.SetAisacControl("AisacControl_00", 0.0f);
            atomExPlayer_music.UpdateAll();
        }
        atomAcb = CriAtom.GetAcb("Dice_MUSIC");
        cueInfoList = atomAcb.GetCueInfoList();

        atomExPlayer_SE = new CriAtomExPlayer();
        acb_UI = CriAtom.GetAcb("DiceUI_SFX");

        // Applies the stored volumes to the CRI categories and moves the sliders to match.
        CriAtom.SetCategoryVolume("Dice_BGM", musicVolume);
        musicSlider.GetComponent<Slider>().value = musicVolume;
        CriAtom.SetCategoryVolume("Dice_SFX", soundVolume);
        soundSlider.GetComponent<Slider>().value = soundVolume;
        StartCoroutine(StartLevel());
    }

    void Update()
    {
        //メニューを開く操作
        if (Input.GetButtonDown("menu"))
        {
            // The same button toggles: opening disables player control and always shows the pause
            // group with options hidden; closing restores control.
            if (inPause)
            {
                player.GetComponent<Player_InputAxis>().control = true;
                MenuUI.SetActive(false);
                inPause = false;
                playUI_PauseClose();
            }
            else
            {
                player.GetComponent<Player_InputAxis>().control = false;
                MenuUI.SetActive(true);
                pauseMenuGroup.SetActive(true);
                optionGroup.SetActive(false);
                inPause = true;
                playUI_PauseOpen();
            }
        }
    }

    // The SE player is released with the manager; the music player is kept for the next stage.
    void OnDestroy()
    {
        atomExPlayer_SE.Dispose();
    }

    public IEnumerator StartLevel()
    {
        pInput.control = false;
        // Kills all running tweens before the intro so none carry over from the previous scene.
        DOTween.Clear(true);
        //音楽を再生する
        atomExPlayer_music.SetCue(atomAcb, cueInfoList[bgmCueNum].name);

        // bgmCueNum indexes cueInfoList, so it must be below the number of cues in the ACB.
        Debug.Log("currentBGM " + currentBGMCueNum + "bgmCueNum " + bgmCueNum);
        // The track starts when nothing is playing or the cue changed, so a restart with the same
        // BGM keeps it going.
        if (bgmPlayback.GetStatus() == CriAtomExPlayback.Status.Removed || currentBGMCueNum != bgmCueNum)
        {
            bgmPlayback.Stop();
            bgmPlayback = atomExPlayer_music.Start();  // このタイミングで指定したキューが再生される
            currentBGMCueNum = bgmCueNum;
        }
        // Waits one physics step before starting the intro animation.
        yield return new WaitForFixedUpdate();
        var anim = player.GetComponent<Player_AnimManager>();
        anim.play_StartLevel();
        // Control and the canvas return only once the intro throw animation has ended.
        yield return new WaitUntil(() => !anim.inThrowAnim);
        pInput.control = true;
        playerCanvas.SetActive(true);
    }

    public void StageClear()
    {
        Debug.Log("Clear");

        // The star count from ResultController is shown on the score slider, and the music
        // switches to the cue at index 6.
        int star = resultController.Result();
        scoreSlider.GetComponent<Slider>().value = star;
        pInput.control = false;
        atomExPlayer_music.Stop();
        atomExPlayer_music.SetCue(atomAcb, cueInfoList[6].name);
        atomExPlayer_music.Start();
        playerCanvas.SetActive(false);

        stageClearGroup.SetActive(true);
    }

    public void GameOver()
    {
        Debug.Log("GameOver");
        atomExPlayer_music.Stop();
        // Game over swaps the music to the cue at index 7.
        atomExPlayer_music.SetCue(atomAcb, cueInfoList[7].name);
        atomExPlayer_music.Start();
        playerCanvas.SetActive(false);

        gameOverGroup.SetActive(true);
    }

    public IEnumerator LoadNextStage(SceneObject scene)
    {
        stageClearGroup.SetActive(false);

        player.GetComponent<Player_AnimManager>().play_GoToNextStage();
        // WaitForSeconds uses scaled time, so the 3 s wait depends on Time.timeScale being
        // nonzero.
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene(scene);
    }
    
    public async void ReturnMenu()
    {
        playUI_Click();
        // Each async menu action waits 300 ms of real time before acting, so the click sound
        // starts first; Task.Delay ignores timeScale.
        await Task.Delay(300);
        // The static music player is stopped because the menu plays through its own players.
        atomExPlayer_music.Stop();
        SceneManager.LoadScene("test_Menu");
    }

    public async void EndGame()
    {
        playUI_Click();
        await Task.Delay(300);
        Application.Quit();
    }

    public void Returngame()
    {
        // Does the same as closing the menu in Update, and also sets time scale back to 1.
        player.GetComponent<Player_InputAxis>().control = true;
        MenuUI.SetActive(false);
        inPause = false;
        playUI_PauseClose();
        Time.timeScale = 1.0f;
    }

    public async void RestartGame()
    {
        playUI_Click();
        await Task.Delay(300);
        // The music is not stopped here, so the reloaded stage's StartLevel keeps the same track
        // running when the cue index is unchanged.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public async void ReturnStageSelect()
    {
        playUI_Click();
        await Task.Delay(300);
        atomExPlayer_music.Stop();
        // Makes the menu open directly on stage select.
        MenuManager.OpenStageSelect = true;
        SceneManager.LoadScene("test_Menu");
    }

    public void OpenOptionPanel()
    {
        playUI_Click();
        pauseMenuGroup.SetActive(false);
        optionGroup.SetActive(true);
        // Opening options sets the AISAC control to 0, and closing returns it to 0.22, the pause
        // value set in playUI_PauseOpen.
        atomExPlayer_music.SetAisacControl("AisacControl_00", 0.0f);
        atomExPlayer_music.UpdateAll();
    }

    public void CloseOptionPanel()
    {
        playUI_Click();
        pauseMenuGroup.SetActive(true);
        optionGroup.SetActive(false);
        atomExPlayer_music.SetAisacControl("AisacControl_00", 0.22f);
        atomExPlayer_music.UpdateAll();
    }
    public void MusicSliderOnValueChange(float newSliderValue)
    {
        // Storing the value in the static field makes the next stage's Start restore it.
        musicVolume = newSliderValue;
        CriAtom.SetCategoryVolume("Dice_BGM", musicVolume);
    }
    public void SoundSliderOnValueChange(float newSliderValue)
    {
        soundVolume = newSliderValue;
        CriAtom.SetCategoryVolume("Dice_SFX", soundVolume);
    }
    public GameObject GetPlayer()
    {
        return player;
    }

    public void playUI_Select()
    {
        // Every UI sound goes through the single atomExPlayer_SE, using cues from the DiceUI_SFX
        // sheet.
        atomExPlayer_SE.SetCue(acb_UI, "UI_Select");
        atomExPlayer_SE.Start();
    }

    public void playUI_Cancel()
    {
        atomExPlayer_SE.SetCue(acb_UI, "UI_Cansel");
        atomExPlayer_SE.Start();
    }

    public void playUI_PauseOpen()
    {
        atomExPlayer_SE.SetCue(acb_UI, "Pause_Open");
        atomExPlayer_SE.Start();
        // Opening pause sets the music AISAC to 0.22, and closing sets it back to 0; UpdateAll
        // applies it to the playing track.
        atomExPlayer_music.SetAisacControl("AisacControl_00", 0.22f);
        atomExPlayer_music.UpdateAll();
    }

    public void playUI_PauseClose()
    {
        atomExPlayer_SE.SetCue(acb_UI, "Pause_Close");
        atomExPlayer_SE.Start();
        atomExPlayer_music.SetAisacControl("AisacControl_00", 0.0f);
        atomExPlayer_music.UpdateAll();
    }

    public void playUI_Click()
    {
        atomExPlayer_SE.SetCue(acb_UI, "UI_Click");
        atomExPlayer_SE.Start();
    }

    public void playUI_Count()
    {
        atomExPlayer_SE.SetCue(acb_UI, "Result_Count");
        atomExPlayer_SE.Start();
        Debug.Log("play_Count");
    }

    public void playUI_Star()
    {
        atomExPlayer_SE.SetCue(acb_UI, "Result_Star");
        atomExPlayer_SE.Start();
        Debug.Log("play_Star");
    }
}
