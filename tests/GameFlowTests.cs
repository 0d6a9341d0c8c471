/*
 * End-to-end tests drive the game over whole frames through Play's run strings, made of clicks on
 * named buttons, key names such as Escape and set=name=value for settings controls, then check the
 * active scene, the game state machine, UI objects, time scale, cursor, volume and audio log.
 * Play.Boot or Play.Level sets up most tests' starting point, while the first test builds the boot
 * sequence by hand through Host and Scenes. Deaths are forced through the player's StatTracking
 * rather than by play. Host state such as the active scene and the quit request is read back after
 * each run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests
{
    /// <summary>
    /// Looked up on each access instead of cached, so it finds whatever instance Play.Get returns
    /// at the time of the call.
    /// </summary>
    static GameStateMachine Gsm
    {
        get { return Play.Get<GameStateMachine>("GameStateMachine"); }
    }

    static void Kill()
    {
        Play.Player.GetComponent<StatTracking>().Kill();
    }

    [Fact]
    public void BootShowsTheMainMenuAfterOneFrameOfStartState()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("Boot");
        // After one empty run the machine is already in its main menu state, while the switch to
        // the MainMenu scene only shows after a second run, the one frame of start state the test
        // is named for.
        Play.Run("");
        GameStateMachine gsm = Play.Get<GameStateMachine>("GameStateMachine");
        Assert.IsType<MainMenuState>(gsm.CurrentState);
        Play.Run("");
        Assert.Equal("MainMenu", Host.ActiveScene);
        Assert.NotNull(Play.Find("New Game"));
    }

    [Fact]
    public void NewGameFillsTheBarThenStartShowsTheLevel()
    {
        Play.Boot();
        Play.Run("click=New_Game");
        Play.Run("");
        Assert.Equal("Loading", Host.ActiveScene);
        // Partway through loading, the bar must sit between 0.05 and 0.5 with no Start button;
        // after the "*10" run it is full and Start has replaced the loading text.
        Assert.InRange(Play.Get<Image>("LoadingBar").fillAmount, 0.05f, 0.5f);
        Assert.Null(Play.Find("Start"));
        Play.Run("*10");
        Assert.Equal("Loading", Host.ActiveScene);
        Assert.Equal(1f, Play.Get<Image>("LoadingBar").fillAmount);
        Assert.Null(Play.Find("LoadingText"));
        Assert.NotNull(Play.Find("Start"));
        // An alert raised just before Start must be cleared once play begins.
        AlertSystem.AddAlert();
        Play.Run("click=Start");
        Assert.Equal("Level1", Host.ActiveScene);
        Assert.IsType<PlayGameState>(Gsm.CurrentState);
        Assert.False(AlertSystem.HasAlert);
    }

    [Theory]
    [InlineData("kill", "GameOverRestart", "GameOverMainMenu", "GameOverQuit")]
    [InlineData("Escape", null, "PanelMainMenu", "PanelQuit")]
    [InlineData("Escape", "Restart", "Exit click=ToMainMenu", "Exit click=ToDesktop")]
    public void RestartMainMenuAndQuitLeavePlay(string open, string restart, string mainMenu, string quit)
    {
        // Each data row names how the menu is opened and the restart, main menu and quit buttons,
        // paired by index with the expected scenes; a null button is skipped, and a value such as
        // "Exit click=ToMainMenu" becomes two clicks once "click=" is prefixed.
        string[] buttons = { restart, mainMenu, quit };
        string[] scenes = { "Loading", "MainMenu", "Level1" };
        for (int i = 0; i < 3; i++)
        {
            if (buttons[i] == null)
                continue;
            Play.Level();
            if (open == "kill")
                Kill();
            else
                Play.Run(open);
            Play.Run("click=" + buttons[i]);
            // Quitting keeps Level1 active and only sets the quit request, which must stay false
            // for the other two buttons.
            Assert.Equal(scenes[i], Host.ActiveScene);
            Assert.Equal(i == 2, Host.QuitRequested);
            if (i == 0)
            {
                // Restart leads to Loading, so the test waits out loading and presses Start to
                // confirm the level comes back.
                Play.Run("*12");
                Play.Run("click=Start");
                Assert.Equal("Level1", Host.ActiveScene);
            }
        }
    }

    [Fact]
    public void EscapeTogglesTheLevelPauseUntilThePlayerDies()
    {
        Play.Level();
        GameObject panel = Play.Get<LevelStateMachine>("LevelStateMachine").pauseMenu;
        Play.Run("Escape");
        Assert.True(panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Play.Run("");
        Play.Run("Escape");
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Play.Run("");
        Play.Run("Escape");
        Play.Run("click=PanelResume");
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Kill();
        // After death Escape must no longer open the pause panel.
        Play.Run("Escape");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PauseMenuListsObjectivesAndAppliesSettings()
    {
        Play.Level();
        GameObject hud = Play.Find("HUD");
        PauseMenuManager pm = Play.Get<PauseMenuManager>("PauseMenu");
        Play.Run("Escape");
        Assert.False(hud.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.True(pm.mapRight.gameObject.activeInHierarchy);
        Assert.False(pm.audioRight.gameObject.activeSelf);
        // The line begins with a space where the tick of a completed objective goes, as the
        // objectives test below shows.
        Assert.Equal("\n\n \tFind the documents", pm.objectivesText.text);
        Play.Run("click=Audio set=MasterVolume=0.5 set=MusicVolume=0.25 set=EffectVolume=0.567");
        Assert.False(pm.mapRight.gameObject.activeSelf);
        Assert.True(pm.audioRight.gameObject.activeSelf);
        Assert.Equal(0.5f, Volume.Master);
        Assert.Equal(0.25f, Volume.Music);
        Assert.Equal(0.567f, Volume.Effect);
        // Traced numbers: an effect volume of 0.567 shows as "56" and gives the hover sound 0.56,
        // so the value is cut to two digits, not rounded to 57.
        Assert.Equal(0.56f, pm.hoverSound.volume);
        Assert.Equal(new[] { "50", "25", "56" }, new[] { pm.masterValueText.text, pm.musicValueText.text, pm.effectValueText.text });
        Play.Run("set=MusicVolume=1 set=EffectVolume=1");
        // Resolution option 0 must give a screen width of 1280, and VSync=2 passes straight to
        // QualitySettings.vSyncCount.
        Play.Run("click=Video set=Resolution=0 click=ApplyResolution set=Fullscreen=false set=VSync=2");
        Assert.Equal(1280, Screen.width);
        Assert.False(Screen.fullScreen);
        Assert.Equal(2, QualitySettings.vSyncCount);
        Play.Run("Escape");
        Assert.True(hud.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.Null(Play.Find("Resume"));
        Kill();
        // After death, Escape neither reopens the pause menu nor stops time.
        Play.Run("");
        Play.Run("Escape");
        Assert.Null(Play.Find("Resume"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DeathShowsTheGameOverMenuAndRestoresTime()
    {
        Play.Level();
        GameOverScript gameOver = Play.Get<GameOverScript>("GameOver");
        Assert.False(gameOver.menu.activeSelf);
        Kill();
        Assert.False(gameOver.HUD.activeSelf);
        Assert.True(gameOver.menu.activeSelf);
        Assert.True(Cursor.visible);
        // The restarted level's menu and music answer the next death, and the old ones do not.
        Play.Run("click=GameOverRestart");
        Play.Run("*12");
        Play.Run("click=Start");
        Play.Run("Escape");
        Kill();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Get<GameOverScript>("GameOver").menu.activeSelf);
    }

    [Fact]
    public void MusicStopsThenPlaysItsClipHalfASecondLater()
    {
        TextWriter console = Console.Out;
        foreach (string clip in new[] { "game over", "mission success" })
        {
            Play.Level();
            AudioSource track = Play.Get<AudioSource>("Music");
            var output = new StringWriter();
            Console.SetOut(output);
            if (clip == "game over")
                Kill();
            else
                Play.Get<BGMScript>("Music").MissionSuccessMusic();
            // The clip must be absent from the log after the "*20" run and present after ten more
            // runs, bracketing the half-second wait; the console is restored before asserting so a
            // failed assert leaves output unredirected.
            Play.Run("*20");
            string early = output.ToString();
            Play.Run("*10");
            Console.SetOut(console);
            Assert.False(track.isPlaying);
            Assert.DoesNotContain("[audio] " + clip, early);
            Assert.Contains("[audio] " + clip, output.ToString());
        }
    }

    [Fact]
    public void LoaderIdlesWhenNothingLoadsAndNewGameStartsFromTheFirstLevel()
    {
        Play.Boot();
        LevelLoader loader = Play.Get<LevelLoader>("LevelLoader");
        Assert.Equal(0f, loader.LoadProgress);
        // Finishing while nothing loads must leave progress at zero and the main menu in place.
        loader.FinishLoading();
        Play.Run("");
        Assert.Equal("MainMenu", Host.ActiveScene);
        // A later level number set on the state machine must not change where New Game starts.
        Gsm.Level = 2;
        Play.Run("click=New_Game");
        Play.Run("*12");
        Play.Run("click=Start");
        Assert.Equal("Level1", Host.ActiveScene);
        Assert.Equal(0f, loader.LoadProgress);
    }

    [Fact]
    public void ObjectivesTickTheCompletedHideTheHiddenThenSayAllDone()
    {
        Play.Level();
        PauseMenuManager pm = Play.Get<PauseMenuManager>("PauseMenu");
        // A non-displayable objective joins the checker's list, so the text must leave it out
        // while it still counts toward completion.
        Objectives hidden = pm.gameObject.AddComponent<Objectives>();
        hidden.displayable = false;
        pm.objectivesChecker.objectivesList.Add(hidden);
        Play.Get<Objectives>("Documents").Finish();
        Play.Run("Escape");
        Assert.Equal("\n\n✓\tFind the documents", pm.objectivesText.text);
        hidden.Finish();
        Play.Run("");
        Play.Run("Escape");
        Play.Run("");
        Play.Run("Escape");
        // The all-done text replaces the list only once the hidden objective is finished too.
        Assert.Equal(pm.allObjectivesCompletedText, pm.objectivesText.text);
    }
}
