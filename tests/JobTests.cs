/*
 * Drives the game's scripts as Program does, but asserts instead of printing. The constructor
 * resets shared static state, captures console output into log, queues MainMenu and runs one
 * frame, so each test starts on a built, started main menu. Helpers find the active scene's root
 * objects by name and advance frames. Loads apply only on the next frame, so tests run Frames
 * after each load before checking the scene.
 */
using System;
using System.IO;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, through the example's scene setup and the engine stand-in's frame loop, each
/// from cleared PlayerPrefs and a freshly loaded main menu; then the rules the jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Receives everything written to Console, Debug.Log output included.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // Undoes what an earlier test may leave: stored prefs, a frozen timeScale from a pause or
        // an end menu, and paused audio.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        AudioListener.pause = false;
        // Redirected before MainMenu loads, so its start-up log, such as the app id, is captured.
        Console.SetOut(log);
        Engine.BuildScene = Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        Frames(1);
    }

    /// <summary>
    /// With Time.timeScale at 0, Engine gives deltaTime 0, so timed waits stop advancing.
    /// </summary>
    static void Frames(int count, float seconds = 1f / 30)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(seconds);
        }
    }

    /// <summary>
    /// One frame builds the level's scene and starts its scripts.
    /// </summary>
    static void Level(string levelName)
    {
        MadLevel.LoadLevelByName(levelName);
        Frames(1);
    }

    static string ActiveScene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// First throws when no object has that name, which fails the test.
    /// </summary>
    static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects().First(o => o.name == name);
    static bool On(string name) => Find(name).activeSelf;
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static T Script<T>() where T : MonoBehaviour => Get<T>(typeof(T).Name);
    int AdRequests => log.ToString().Split('\n').Count(line => line.StartsWith("Advertisement"));

    [Fact]
    public void MainMenuSeedsTheFirstLaunchAndLoadsTheNext()
    {
        // Scenes builds firstTimetext and backButton hidden, because the Hidden pattern matches
        // both, so true here means a script turned the text on.
        Assert.True(On("firstTimetext"));
        Assert.False(On("backButton"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedQuality"));
        Assert.Equal(2, PlayerPrefs.GetInt("FrameRates"));
        foreach (var key in new[] { "playerMoney", "totalHealthPacks", "totalGernades" })
        {
            Assert.Equal(888888888, PlayerPrefs.GetInt(key));
        }
        Assert.Equal(3f, PlayerPrefs.GetFloat("SensitivityValue"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("SmoothnessValue"));
        Assert.Contains(Script<MainMenuManager>().appId, log.ToString());

        // Second launch: with prefs now stored, the test expects no first-time text, the saved
        // money shown and the mute state restored.
        PlayerPrefs.SetInt("playerMoney", 1234);
        PlayerPrefs.SetInt("MuteState", 1);
        SceneManager.LoadScene("MainMenu");
        Frames(1);
        Assert.False(On("firstTimetext"));
        Assert.Equal("1234", Get<Text>("MoneyText").text);
        // Toggle starts on, so off means a script changed it; that change also fires the listener
        // Scenes bound to settings.mute.
        Assert.False(Get<Toggle>("toggleAudioMute").isOn);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void MainMenuButtonsSwitchItsPanels()
    {
        var menu = Script<MainMenuManager>();
        menu.PlayButtonPressed();
        // WeaponMainMenu matches the Hidden pattern, because the lookbehind spares only a name
        // that starts with main, so it starts hidden and must be turned on.
        Assert.True(On("WeaponMainMenu") && On("WeaponsPanal") && On("backButton"));
        menu.GearsPanalbuttonPressed();
        Assert.True(On("GearsPanal") && On("GearsPanalButtonBackG"));
        Assert.False(On("WeaponsPanal") || On("WeaponsPanalButtonBackG"));
        menu.WeaponsPanalbuttonPressed();
        Assert.True(On("WeaponsPanal") && !On("GearsPanal"));
        menu.ShopButtonPressed();
        Assert.True(On("ShopPanal") && !On("mainMenu") && !On("WeaponMainMenu"));
        menu.SettingButtonPressed();
        Assert.True(On("SettingPanal") && !On("ShopPanal"));
        menu.mapButtonPressed();
        Assert.True(On("MapPanal") && !On("SettingPanal"));

        menu.BackButtonPressed();
        // Back acts after a delay: the map still shows after two frames, and the main menu after
        // four.
        Frames(2);
        Assert.True(On("MapPanal"));
        Frames(2);
        Assert.True(On("mainMenu") && !On("MapPanal") && !On("backButton"));
    }

    [Fact]
    public void MainMenuLeavesForItsScenesAndQuits()
    {
        Script<MainMenuManager>().LevelMenu();
        // The loading panel shows at once; the scene changes only on the next frame.
        Assert.True(On("loadingPanal"));
        Frames(1);
        Assert.Equal("LevelMenu", ActiveScene);

        SceneManager.LoadScene("MainMenu");
        Frames(1);
        Script<MainMenuManager>().loadTestScene();
        Frames(1);
        Assert.Equal("level - 1", ActiveScene);

        SceneManager.LoadScene("MainMenu");
        Frames(1);
        Script<MainMenuManager>().loadTestScene1();
        Frames(1);
        Assert.Equal("level - 2", ActiveScene);

        SceneManager.LoadScene("MainMenu");
        Frames(1);
        Script<MainMenuManager>().Quit();
        // Quit only sets the flag that Program's loop reads.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsSlidersKeepTheirValuesAcrossLoads()
    {
        Script<MainMenuManager>().SettingButtonPressed();
        Frames(1);
        // The sliders are expected to show the seeded values once the panel has been open for a
        // frame.
        Assert.Equal(3f, Get<Slider>("SensitivitySliderValue").value);
        Assert.Equal(0.3f, Get<Slider>("SmoothnessSliderValue").value);
        // Each change fires the listener Scenes.Settings bound to that slider, the path these
        // values take to survive the reload.
        Get<Slider>("SensitivitySliderValue").value = 5f;
        Get<Slider>("SmoothnessSliderValue").value = 0.7f;

        SceneManager.LoadScene("MainMenu");
        Frames(1);
        Script<MainMenuManager>().SettingButtonPressed();
        Frames(1);
        Assert.Equal(5f, Get<Slider>("SensitivitySliderValue").value);
        Assert.Equal(0.7f, Get<Slider>("SmoothnessSliderValue").value);
    }

    [Fact]
    public void SettingsMuteQualityAndFrameRate()
    {
        // Scenes puts Setting_script on the SettingPanal object.
        var settings = Get<Setting_script>("SettingPanal");
        settings.mute();
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("MuteState"));
        settings.mute();
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteState"));

        settings.SetQuality(4);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.Equal(4, PlayerPrefs.GetInt("SelectedQuality"));

        // Index 0 gives 15; index 4 is expected to change neither the rate nor the stored index.
        settings.SetFrameRate(0);
        Assert.Equal(15, Application.targetFrameRate);
        settings.SetFrameRate(4);
        Assert.Equal(15, Application.targetFrameRate);
        Assert.Equal(0, PlayerPrefs.GetInt("FrameRates"));
    }

    [Fact]
    public void LevelMenuShowsTheMoneyAndGoesBackAfterItsClick()
    {
        SceneManager.LoadScene("LevelMenu");
        Frames(1);
        Assert.Equal("888888888", Get<Text>("MoneyText").text);
        Script<LevelMenu>().BackButtonPressed1();
        // Back waits: still LevelMenu after two frames, MainMenu after five.
        Frames(2);
        Assert.Equal("LevelMenu", ActiveScene);
        Frames(3);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void MissionStartsWithItsSpawnerTargetAndClock()
    {
        // Expected setup of Mission 1: its first spawner on, a target of 5 and a clock starting at
        // 10:0.
        Level("Mission 1");
        Assert.True(On("EnemySpawner 0"));
        Assert.Equal("0 / 5", Get<Text>("EnimiesText").text);
        Assert.Equal("10:0", Get<Text>("TimeText").text);

        Level("Mission 88");
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(),
            o => o.name.StartsWith("EnemySpawner") && o.activeSelf);
        // Reads the target from "kills / target" and expects a value from 4 to 9.
        Assert.InRange(int.Parse(Get<Text>("EnimiesText").text.Split(" / ")[1]), 4, 9);

        Level("Mission 61");
        Assert.True(On("EnemySpawner 8"));
        Assert.Equal("0 / 17", Get<Text>("EnimiesText").text);
    }

    [Theory]
    [InlineData(80f, 3)]
    [InlineData(40f, 2)]
    [InlineData(39f, 1)]
    public void WinningSavesTheStarsOfItsBandThenFreezesOnTheWonMenu(float secondsLeft, int stars)
    {
        Level("Mission 1");
        // With the time and kill count set, a frame of 0 s gives deltaTime 0. Time therefore stays
        // at secondsLeft when the first Update sees the kills met: 80 is expected to earn three
        // stars, 40 two and 39 one.
        Script<LevelManager>().time = secondsLeft;
        LevelManager.EnimesToKill = 5;
        Frames(1, 0f);
        for (int star = 1; star <= 3; star++)
        {
            // Keys follow MadLevelProfile's level_property form, stored as 1 or 0.
            Assert.Equal(star <= stars ? 1 : 0, PlayerPrefs.GetInt("Mission 1_star_" + star));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Mission 1_completed"));
        // The won menu is held back: still off after 30 frames in all, and on after 32.
        Frames(29);
        Assert.False(On("WonMenu"));
        Frames(2);
        Assert.True(On("WonMenu"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, AdRequests);
    }

    [Fact]
    public void RunningOutOfTimeFreezesOnTheLoseMenu()
    {
        Level("Mission 1");
        // 0.01 s is used up within the first 1/30 s frame.
        Script<LevelManager>().time = 0.01f;
        Frames(30);
        Assert.False(On("LoseMenu"));
        Frames(2);
        Assert.True(On("LoseMenu") && On("OutOfTime"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, AdRequests);

        // The end starts once: time let run again shows no second ad and freezes nothing.
        Frames(5);
        // Pause then resume brings timeScale back to 1, so the next 40 frames run with time
        // moving.
        Script<LevelManager>().PauseButtonClicked();
        Script<LevelManager>().ResumeButtonPressed();
        Frames(40);
        Assert.Equal(1, AdRequests);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MissionPanelsPauseAndResumeTheGame()
    {
        Level("Mission 1");
        var manager = Script<LevelManager>();
        // Pausing freezes time at once; panel switches need frames, as the waits below show.
        manager.PauseButtonClicked();
        Assert.True(On("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        manager.SettingButtonPressed();
        Frames(4);
        Assert.True(On("SettingPanal") && !On("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        manager.SettingBackButtonPressed();
        Frames(4);
        Assert.True(On("PauseMenu") && !On("SettingPanal"));
        manager.ResumeButtonPressed();
        Frames(4);
        Assert.False(On("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);

        manager.InventoryButtonPressed();
        Assert.True(On("InventoryPanal"));
        Assert.Equal(0f, Time.timeScale);
        manager.CanalButtonPressed();
        Frames(4);
        Assert.False(On("InventoryPanal"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData("menuButtonPressed", "LevelMenu", "LevelMenu")]
    [InlineData("ContinueButtonPressed", "level - 1", "Mission 2")]
    [InlineData("RetryButtonPressed", "level - 1", "Mission 1")]
    [InlineData("RestartButtonPressed", "level - 1", "Mission 1")]
    [InlineData("MainMenuButtonPressed", "MainMenu", "MainMenu")]
    public void MissionExitsClearTheMoneyGainedAndLeaveTheGameRunning(string button, string scene, string levelName)
    {
        Level("Mission 1");
        Variables.playerMoneyGained = 50;
        Frames(1);
        // Frozen before the exit, so the check below shows that the exit restores timeScale.
        Time.timeScale = 0f;
        typeof(LevelManager).GetMethod(button).Invoke(Script<LevelManager>(), null);
        Frames(5);
        Assert.Equal(scene, ActiveScene);
        // MadLevel changes currentLevelName only on its own loads, so the LevelMenu and MainMenu
        // rows expect those exits to load through it by level name.
        Assert.Equal(levelName, MadLevel.currentLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("playerMoneyGained"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ContinueAfterTheLastMissionStaysInIt()
    {
        Level("Mission 100");
        var manager = Script<LevelManager>();
        // MadLevel finds no level after the last one, logs an error and queues nothing, so no
        // rebuild happens and the same LevelManager remains.
        manager.ContinueButtonPressed();
        Frames(1);
        Assert.Same(manager, Script<LevelManager>());
        Assert.Equal("Mission 100", MadLevel.currentLevelName);
    }

    [Fact]
    public void RatingAndShareOpenTheirURLs()
    {
        var menu = Script<MainMenuManager>();
        menu.RequestRating();
        // The rating page is built from the identifier that Scenes.Build sets.
        Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);
        menu.ShareURL();
        Assert.Equal(menu.UrlToShare, Application.lastOpenedURL);

        Level("Mission 1");
        var manager = Script<LevelManager>();
        manager.RequestRating();
        Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);
        manager.ShareURL();
        Assert.Equal(manager.UrlToShare, Application.lastOpenedURL);
    }
}
