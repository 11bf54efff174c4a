/*
 * Plays the stages through the harness. Most tests begin with Game.StartStage and drive the cube
 * with Game.Press or Game.Keys. They then check its cell, the Game.Turns count, the top face,
 * panels found by Game.Panel, and the cues started for each sound category. Other tests cover the
 * pause and option menu, scene changes from a stage and how the music carries across them, the
 * camera switch and follow camera, and the key guide. Game.Get reads named fields of components
 * that are not public members, so the audio players can be inspected directly.
 */
using System.Linq;
using Cinemachine;
using CriWare;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    [Fact]
    public void StageStartsWithItsMusicAndThrowsTheCubeIn()
    {
        Game.Start("map_up_tuto");
        // Half a second in, the cube is still above y 3 with control off and child 2 hidden. By
        // two seconds in total it has landed on 3,1,1 with control given and the child shown.
        Game.Run(0.5f);
        Assert.Equal(new[] { "BGM_Stage_01" }, Game.Playing("Dice_MUSIC"));
        Assert.True(Game.Player.transform.position.y > 3);
        Assert.False(Game.Player.GetComponent<Player_InputAxis>().control);
        // Child 2 is read by index.
        Assert.False(Game.Player.transform.GetChild(2).gameObject.activeSelf);

        Game.Run(1.5f);
        Assert.Equal(new Vector3(3, 1, 1), Game.Player.transform.position);
        Assert.True(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.True(Game.Player.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void EachKeyRollsOneCellAQuarterTurnAndOneTurn()
    {
        Game.StartStage("map_up_tuto");
        Game.Press(KeyCode.D);
        // Equals compares components exactly, so the rolled cell must be whole. The up check uses
        // Unity's == operator, which allows a small tolerance for the rounding error a quarter
        // turn leaves.
        Assert.True(new Vector3(4, 1, 1).Equals(Game.Player.transform.position));
        Assert.True(new Vector3(1, 0, 0) == Game.Player.transform.up);
        Assert.Equal(1, Game.Turns);
        Game.Press(KeyCode.W);
        Game.Press(KeyCode.A);
        // W adds one to z and A takes one from x: 4,1,1 becomes 4,1,2 and then 3,1,2, and each
        // accepted roll adds a turn.
        Assert.Equal(new Vector3(3, 1, 2), Game.Cell);
        Assert.Equal(3, Game.Turns);
    }

    [Fact]
    public void AWallRefusesTheRollWithTheErrorCue()
    {
        Game.StartStage("map_up_tuto");
        // S from the start cell meets a wall. The cell and turn count stay unchanged, and the
        // error cue is started.
        Game.Press(KeyCode.S);
        Assert.Equal(new Vector3(3, 1, 1), Game.Cell);
        Assert.Equal(0, Game.Turns);
        Assert.Contains("SE_Error_01", Game.Started("Dice_SFX"));
    }

    [Fact]
    public void EveryEnemyBesideRefusesTheRollAndNoneLeftRefusesNothing()
    {
        Game.StartStage("map_test_enemy1");
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // Three W rolls bring the cube to 4,1,4 with three turns.
        Game.Keys("WWW");
        Assert.Equal(new Vector3(4, 1, 4), Game.Cell);
        string top = Game.Top;
        // An enemy beside the cube on the A side refuses the roll. The cell, the top face and the
        // turn count stay unchanged, and unlike a wall it starts no error cue.
        Game.Press(KeyCode.A);
        Assert.Equal(new Vector3(4, 1, 4), Game.Cell);
        Assert.Equal(top, Game.Top);
        Assert.Equal(3, Game.Turns);
        Assert.DoesNotContain("SE_Error_01", Game.Started("Dice_SFX"));
        // One enemy is moved away and the other is put directly right of the cube, so the D roll
        // is refused by that one alone.
        enemies[0].transform.position = new Vector3(1, 1, 5);
        enemies[1].transform.position = Game.Cell + Vector3.right;
        Game.Press(KeyCode.D);
        Assert.Equal(new Vector3(4, 1, 4), Game.Cell);
        Assert.Equal(3, Game.Turns);

        // With every enemy destroyed, D succeeds: the cell moves one in x and Turns reaches 4.
        foreach (GameObject e in enemies) Object.Destroy(e);
        Vector3 from = Game.Cell;
        Game.Press(KeyCode.D);
        Assert.Equal(from + Vector3.right, Game.Cell);
        Assert.Equal(4, Game.Turns);
    }

    [Fact]
    public void RollingOffAnEdgeLandsLowerAndAPitWithAFallColliderEndsTheGame()
    {
        Game.StartStage("map_test_hirome");
        // Four D rolls take the cube off an edge onto y 0. Control is back and the body is
        // kinematic again, so the drop does not end the game.
        for (int i = 0; i < 4; i++) Game.Press(KeyCode.D);
        Assert.Equal(new Vector3(8, 0, 2), Game.Player.transform.position);
        Assert.True(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.True(Game.Player.GetComponent<Rigidbody>().isKinematic);

        // Holding D for three seconds rolls into a pit that has a fall collider. The GameOver
        // panel is shown, and the game-over music is the last music cue started.
        Game.Press(KeyCode.D, 3f);
        Assert.True(Game.Panel("GameOver").activeSelf);
        Assert.Equal("BGM_GameOver", Game.Started("Dice_MUSIC").Last());
    }

    [Fact]
    public void FallingBelowMinusTenEndsTheGame()
    {
        Game.StartStage("map_test_enemy1");
        // Holding S for four seconds lets the cube fall below y -10. That ends the game and starts
        // the fall cue.
        Game.Press(KeyCode.S, 4f);
        Assert.True(Game.Player.transform.position.y < -10);
        Assert.True(Game.Panel("GameOver").activeSelf);
        Assert.Contains("SE_FallDeath_01", Game.Started("Dice_SFX"));
    }

    [Fact]
    public void PauseMenuTogglesAndItsVolumesOutliveARestart()
    {
        Game.StartStage("map_up_tuto");
        // A null instance reads atomExPlayer_music as a static field of GameManager.
        var music = Game.Get<CriAtomExPlayer>(null, typeof(GameManager), "atomExPlayer_music");
        Game.Press(KeyCode.Escape);
        Assert.True(Game.Panel("MenuUI").activeSelf);
        Assert.True(Game.Panel("PauseMenu").activeSelf);
        Assert.False(Game.Player.GetComponent<Player_InputAxis>().control);
        // Pausing sets the music player's AisacControl_00 to 0.22, and opening the options sets it
        // to 0.
        Assert.Equal(0.22f, music.aisac["AisacControl_00"]);
        Assert.Equal("Pause_Open", Game.Started("DiceUI_SFX").Last());

        var gm = Game.Find<GameManager>();
        gm.OpenOptionPanel();
        Assert.True(Game.Panel("Option").activeSelf);
        Assert.False(Game.Panel("PauseMenu").activeSelf);
        Assert.Equal(0f, music.aisac["AisacControl_00"]);
        // Setting Slider.value fires its change event. Because of this, the music slider reaches
        // the Dice_BGM volume just as the direct handler call reaches Dice_SFX: 0.3 and 0.4.
        Game.Panel("MusicSlider").GetComponent<Slider>().value = 0.3f;
        gm.SoundSliderOnValueChange(0.4f);
        Assert.Equal(0.3f, CriAtom.categoryVolumes["Dice_BGM"]);
        Assert.Equal(0.4f, CriAtom.categoryVolumes["Dice_SFX"]);
        gm.CloseOptionPanel();
        Assert.True(Game.Panel("PauseMenu").activeSelf);

        Game.Press(KeyCode.Escape);
        Assert.False(Game.Panel("MenuUI").activeSelf);
        Assert.True(Game.Player.GetComponent<Player_InputAxis>().control);
        Assert.Equal("Pause_Close", Game.Started("DiceUI_SFX").Last());

        GameObject before = Game.Player;
        // RestartGame builds a new player object, yet both slider values and the BGM category
        // volume survive it.
        gm.RestartGame();
        Game.Run(1f);
        Assert.NotSame(before, Game.Player);
        Assert.Equal("map_up_tuto", Game.Scene);
        Assert.Equal(0.3f, Game.Panel("MusicSlider").GetComponent<Slider>().value);
        Assert.Equal(0.4f, Game.Panel("SoundSlider").GetComponent<Slider>().value);
        Assert.Equal(0.3f, CriAtom.categoryVolumes["Dice_BGM"]);

        Game.Press(KeyCode.Escape);
        // Returngame closes the pause menu and gives control back, as a second Escape does.
        Game.Find<GameManager>().Returngame();
        Assert.False(Game.Panel("MenuUI").activeSelf);
        Assert.True(Game.Player.GetComponent<Player_InputAxis>().control);
    }

    [Fact]
    public void ARestartKeepsTheTrackAndAReturnToTheMenuStopsIt()
    {
        Game.StartStage("map_up_tuto");
        Game.Find<GameManager>().RestartGame();
        // After the restart and 2.5s, the stage track has been started only once and is still
        // playing, so a restart does not start it again.
        Game.Run(2.5f);
        Assert.Equal(new[] { "BGM_Stage_01" }, Game.Started("Dice_MUSIC"));
        Assert.Equal(new[] { "BGM_Stage_01" }, Game.Playing("Dice_MUSIC"));

        // ReturnMenu loads test_Menu and stops the stage track. Loading stage 1 afterwards starts
        // it again.
        Game.Find<GameManager>().ReturnMenu();
        Game.Run(1f);
        Assert.Equal("test_Menu", Game.Scene);
        Assert.DoesNotContain("BGM_Stage_01", Game.Playing("Dice_MUSIC"));
        Game.Find<MenuManager>().LoadStage(1);
        Game.Run(3f);
        Assert.Equal("BGM_Stage_01", Game.Started("Dice_MUSIC").Last());
        Assert.Contains("BGM_Stage_01", Game.Playing("Dice_MUSIC"));
    }

    [Fact]
    public void ReturnStageSelectOpensTheMenuOnStageSelectAndReturnMenuOnTheTitle()
    {
        Game.StartStage("map_up_tuto");
        // ReturnStageSelect opens the menu with the stage select group showing and the title music
        // playing, while ReturnMenu opens it on the title group.
        Game.Find<GameManager>().ReturnStageSelect();
        Game.Run(1f);
        MenuManager menu = Game.Find<MenuManager>();
        Assert.True(menu.StageSelectGroup.activeSelf);
        Assert.False(menu.MainTitleGroup.activeSelf);
        Assert.Equal(new[] { "BGM_Title" }, Game.Playing("Dice_MUSIC"));

        menu.LoadStage(1);
        Game.Run(3f);
        Game.Find<GameManager>().ReturnMenu();
        Game.Run(1f);
        Assert.True(Game.Find<MenuManager>().MainTitleGroup.activeSelf);
    }

    [Fact]
    public void EndGameQuits()
    {
        Game.StartStage("map_up_tuto");
        Game.Find<GameManager>().EndGame();
        Game.Run(1f);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SwitchCamSwapsTheCamerasAndItemsFaceTheActiveOne()
    {
        Game.StartStage("DashAbilityStage");
        var cams = Game.Find<SwitchCam>();
        // GetActiveCam returns the game object of the current virtual camera. C swaps to vCam2 by
        // raising its priority above vCam1.
        Assert.Same(cams.vCam1.gameObject, cams.GetActiveCam());
        Game.Press(KeyCode.C);
        Assert.Same(cams.vCam2.gameObject, cams.GetActiveCam());
        Assert.True(cams.vCam2.Priority > cams.vCam1.Priority);
        GameObject item = GameObject.Find("DashAbility_Item");
        Vector3 toCam = (cams.vCam2.transform.position - item.transform.position).normalized;
        // A dot product above 0.999 means the item's forward is within about 2.6 degrees of the
        // direction to the active camera.
        Assert.True(Vector3.Dot(item.transform.forward, toCam) > 0.999f);
        Assert.Equal(cams.vCam2.transform.position, Camera.main.transform.position);
        // The HP element faces the same way as the camera's forward rather than toward the camera.
        Assert.True(Vector3.Dot(Game.Find<EnemyHPRotate>().transform.forward, cams.vCam2.transform.forward) > 0.999f);
        Game.Press(KeyCode.C);
        Assert.Same(cams.vCam1.gameObject, cams.GetActiveCam());
    }

    [Fact]
    public void TheFollowCameraEasesAfterTheCubeAndOrbitsWhileDragged()
    {
        Game.StartStage("map_up_tuto");
        Transform cam = Game.Find<SwitchCam>().vCam1.transform;
        // The offset is taken at rest. After a roll and two seconds, the camera is back within
        // 0.01 of the cube plus that offset.
        Vector3 offset = cam.position - Game.Player.transform.position;
        Game.Press(KeyCode.D, 2f);
        Assert.True((cam.position - (Game.Player.transform.position + offset)).magnitude < 0.01f);

        // Holding the right mouse button and moving ten units sideways orbits the camera more than
        // one unit off its follow spot and hides the cursor. After release and two seconds, the
        // cursor shows and the camera has eased back within 0.05.
        Engine.Press(KeyCode.Mouse1);
        Engine.MoveMouse(10, 0);
        Game.Run(0.5f);
        Assert.True((cam.position - (Game.Player.transform.position + offset)).magnitude > 1f);
        Assert.False(Cursor.visible);
        Engine.MoveMouse(0, 0);
        Engine.Release(KeyCode.Mouse1);
        Game.Run(2f);
        Assert.True(Cursor.visible);
        Assert.True((cam.position - (Game.Player.transform.position + offset)).magnitude < 0.05f);
    }

    [Fact]
    public void TheKeyGuideFollowsTheCubeAndItsButtonTogglesIt()
    {
        Game.StartStage("map_up_tuto");
        GameObject guide = Game.Player.GetComponent<ControlGuideUI>().GetGuideUI();
        Game.Press(KeyCode.D);
        // After a roll the guide sits 0.5 above the cube, and each G press toggles whether it is
        // active.
        Assert.True((guide.transform.position - (Game.Player.transform.position + new Vector3(0, 0.5f, 0))).magnitude < 0.01f);
        Game.Press(KeyCode.G);
        Assert.False(guide.activeSelf);
        Game.Press(KeyCode.G);
        Assert.True(guide.activeSelf);
    }
}
