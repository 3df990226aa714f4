/*
 * Runs one mission scene. At start it loads saved data, picks the active enemy spawner, kill
 * target and time limit from the current level name, and fades the scene in. Each frame, Update
 * refreshes the HUD and both end-menu readouts and counts the clock down. Once the target is met
 * or time runs out, it records stars and completion in the level profile and starts a one-second
 * coroutine that shows the win or lose menu and freezes time. Most remaining public methods are
 * button handlers that pause, resume, open panels or leave the scene, and most of them set
 * Time.timeScale to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Opened as-is by ShareURL.
    /// </summary>
    public string UrlToShare;
    public GameObject InventoryPanal;
    /// <summary>
    /// Seconds left in the mission. Start overwrites it from the level name, and Update subtracts
    /// the scaled frame time, so it stops falling while timeScale is 0.
    /// </summary>
    public float time;
    /// <summary>
    /// Static flag that Start sets false; in this class only the two end coroutines set it true.
    /// </summary>
    public static bool paused = false;

    /// <summary>
    /// Kills so far, compared with killTarget in Update. Being static, it keeps its value across
    /// scene loads until Start clears it.
    /// </summary>
    public static int EnimesToKill;
    public static int HeadShots;
    /// <summary>
    /// Static money figure shown after "Kill +" in the kill pop-up; Start does not reset it.
    /// </summary>
    public static int moneyGainedText;
    /// <summary>
    /// Kills needed to win, set once in Start. It is always positive afterwards: 5 to 30 for named
    /// missions, or 4 to 9 at random otherwise.
    /// </summary>
    private int killTarget;
    /// <summary>
    /// Latches once a win or loss has been handled, so Update starts only one end coroutine.
    /// </summary>
    private bool missionEnded;
    public Image fadeOutImage;
    /// <summary>
    /// Made transparent in Start and faded back to opaque by FadeIn when the mission ends.
    /// </summary>
    public Image fadeInImage;
    /// <summary>
    /// Hidden by both end coroutines after the fade, just before the menu appears.
    /// </summary>
    public GameObject FadeInImage;
    public GameObject OutOfTime;
    public Text EnimiesText;
    public Text TimeText;
    public Text EnimiesKilledLoseMenuText;
    public Text TimeLoseMenuText;
    public Text HeadShotLoseMenuText;
    public Text LevelNameLoseMenuText;
    public Text MoneyGainedTextLoseMenu;
    public Text EnimiesKilledWonMenuText;
    public Text TimeWonMenuText;
   
    public Text HeadShotWonMenuText;
    public Text LevelNameWonMenuText;
    public Text MoneyGainedTextWonMenu;

    public Text EnemyKilled_PopUpText;

    public GameObject EnemyKilled_PopUp;
    /// <summary>
    /// This and the other static GameObject fields get copies of the inspector references in Start,
    /// so they can be reached without an instance.
    /// </summary>
    public static GameObject EnemyKilled_PopUp1;

    public GameObject HeadShotPopUP;
    public static GameObject HeadShotPopUP1;

    public static GameObject LoseMenu1;

    public GameObject LoseMenu;
    public GameObject WonMenu;
    public GameObject PauseMenu;
    public GameObject SettingPanal;

    /// <summary>
    /// Spawners indexed by mission group. Start activates at most one and can reach index 14, so
    /// the array needs at least fifteen entries for those levels.
    /// </summary>
    public GameObject[] EnemySpawner;
    // Start is called before the first frame update
    void Start()
    {
        // Loads saved values first, so the rest of the scene reads the persisted state.
        SavedVariables.Load();
        // The static references are refreshed on each Start because a scene load creates new
        // objects.
        LoseMenu1 = LoseMenu;
        EnemyKilled_PopUp1 = EnemyKilled_PopUp;
        HeadShotPopUP1 = HeadShotPopUP;
        // Statics outlive scene loads, so the pause flag and the counters are reset here for a
        // fresh mission.
        paused = false;
        EnimesToKill = 0;
        HeadShots = 0;
        // The opening fade starts in the same frame that the end overlay is cleared to
        // transparent.
        FadeOut();
        fadeInImage.canvasRenderer.SetAlpha(0.0f);
        // Each branch accepts the name with or without the space and sets spawner, target and
        // time. For example, "Mission 41" matches the second branch: it enables spawner 1 with a
        // target of 7 kills and 600 seconds, which the HUD shows as "10:0".
        string LevelName = MadLevelManager.MadLevel.currentLevelName;
        if (LevelName == "Mission1" || LevelName == "Mission 1")
        {
            EnemySpawner[0].gameObject.SetActive(true);
            killTarget = 5;
            time = 600;
        }
        else if (LevelName == "Mission2" || LevelName == "Mission 2" || LevelName == "Mission41" || LevelName == "Mission 41")
        {
            EnemySpawner[1].gameObject.SetActive(true);
            killTarget = 7;
            time = 600;
        }
        else if (LevelName == "Mission17" || LevelName == "Mission 17" || LevelName == "Mission3" || LevelName == "Mission 3" || LevelName == "Mission22" || LevelName == "Mission 22" || LevelName == "Mission50" || LevelName == "Mission 50" || LevelName == "Mission69" || LevelName == "Mission 69")
        {
            EnemySpawner[2].gameObject.SetActive(true);
            killTarget = 8;
            time = 600;
        }
        else if (LevelName == "Mission16" || LevelName == "Mission 16" || LevelName == "Mission4" || LevelName == "Mission 4" || LevelName == "Mission24" ||
            LevelName == "Mission 24" || LevelName == "Mission34" || LevelName == "Mission 34" || LevelName == "Mission49" || LevelName == "Mission 49" || 
            LevelName == "Mission59" || LevelName == "Mission 59" || LevelName == "Mission73" || LevelName == "Mission 73" || LevelName == "Mission84" || 
            LevelName == "Mission 84" || LevelName == "Mission97" || LevelName == "Mission 97")
        {
            EnemySpawner[3].gameObject.SetActive(true);
            killTarget = 9;
            time = 700;
        }
        else if (LevelName == "Mission5" || LevelName == "Mission 5" || LevelName == "Mission19" || LevelName == "Mission 19" || LevelName == "Mission23" ||
            LevelName == "Mission 23" || LevelName == "Mission42" || LevelName == "Mission 42" || LevelName == "Mission51" || LevelName == "Mission 51" || 
            LevelName == "Mission68" || LevelName == "Mission 68" || LevelName == "Mission80" || LevelName == "Mission 80" || LevelName == "Mission94" ||
            LevelName == "Mission 94")
        {
            EnemySpawner[4].gameObject.SetActive(true);
            killTarget = 11;
            time = 700;
        }
        else if (LevelName == "Mission6" || LevelName == "Mission 6" || LevelName == "Mission25" || LevelName == "Mission 25" || LevelName == "Mission33" ||
            LevelName == "Mission 33" || LevelName == "Mission48" || LevelName == "Mission 48" || LevelName == "Mission58" || LevelName == "Mission 58" || 
            LevelName == "Mission76" || LevelName == "Mission 76" || LevelName == "Mission85" || LevelName == "Mission 85" || LevelName == "Mission92" ||
            LevelName == "Mission 92")
        {
            EnemySpawner[5].gameObject.SetActive(true);
            killTarget = 12;
            time = 800;
        }
        else if (LevelName == "Mission7" || LevelName == "Mission 7" || LevelName == "Mission20" || LevelName == "Mission 20" || LevelName == "Mission26" ||
            LevelName == "Mission 26" || LevelName == "Mission44" || LevelName == "Mission 44" || LevelName == "Mission55" || LevelName == "Mission 55" || 
            LevelName == "Mission70" || LevelName == "Mission 70" || LevelName == "Mission83" || LevelName == "Mission 83" || LevelName == "Mission96" ||
            LevelName == "Mission 96")
        {
            EnemySpawner[6].gameObject.SetActive(true);
            killTarget = 14;
            time = 800;
        }
        else if (LevelName == "Mission8" || LevelName == "Mission 8" || LevelName == "Mission30" || LevelName == "Mission 30" || LevelName == "Mission35" ||
            LevelName == "Mission 35" || LevelName == "Mission39" || LevelName == "Mission 39" || LevelName == "Mission52" || LevelName == "Mission 52" || 
            LevelName == "Mission67" || LevelName == "Mission 67" || LevelName == "Mission79" || LevelName == "Mission 79" || LevelName == "Mission93" ||
            LevelName == "Mission 93")
        {
            EnemySpawner[7].gameObject.SetActive(true);
            killTarget = 16;
            time = 900;
        }
        else if (LevelName == "Mission9" || LevelName == "Mission 9" || LevelName == "Mission21" || LevelName == "Mission 21" || LevelName == "Mission27" ||
            LevelName == "Mission 27" || LevelName == "Mission31" || LevelName == "Mission 31" || LevelName == "Mission53" || LevelName == "Mission 53" || 
            LevelName == "Mission61" || LevelName == "Mission 61" || LevelName == "Mission62" || LevelName == "Mission 62" || LevelName == "Mission74" || LevelName == "Mission 74" || LevelName == "Mission91" ||
            LevelName == "Mission 91")
        {
            EnemySpawner[8].gameObject.SetActive(true);
            killTarget = 17;
            time = 900;
        }
        else if (LevelName == "Mission10" || LevelName == "Mission 10" || LevelName == "Mission37" || LevelName == "Mission 37" || LevelName == "Mission29" ||
            LevelName == "Mission 29" || LevelName == "Mission36" || LevelName == "Mission 36" || LevelName == "Mission46" || LevelName == "Mission 46" || 
            LevelName == "Mission60" || LevelName == "Mission 60" || LevelName == "Mission77" || LevelName == "Mission 77" || LevelName == "Mission86" ||
            LevelName == "Mission 86")
        {
            EnemySpawner[9].gameObject.SetActive(true);
            killTarget = 19;
            time = 900;
        }
        else if (LevelName == "Mission11" || LevelName == "Mission 11" || LevelName == "Mission28" || LevelName == "Mission 28" || LevelName == "Mission54" ||
            LevelName == "Mission 54" || LevelName == "Mission63" || LevelName == "Mission 63" || LevelName == "Mission71" || LevelName == "Mission 71" || 
            LevelName == "Mission82" || LevelName == "Mission 82" || LevelName == "Mission90" || LevelName == "Mission 90" || LevelName == "Mission99" ||
            LevelName == "Mission 99")
        {
            EnemySpawner[10].gameObject.SetActive(true);
            killTarget = 21;
            time = 900;
        }
        else if (LevelName == "Mission12" || LevelName == "Mission 12" || LevelName == "Mission32" || LevelName == "Mission 32" || LevelName == "Mission45" ||
            LevelName == "Mission 45" || LevelName == "Mission56" || LevelName == "Mission 56" || LevelName == "Mission66" || LevelName == "Mission 66" || 
            LevelName == "Mission75" || LevelName == "Mission 75" || LevelName == "Mission89" || LevelName == "Mission 89" || LevelName == "Mission98" ||
            LevelName == "Mission 98")
        {
            EnemySpawner[11].gameObject.SetActive(true);
            killTarget = 23;
            time = 1000;
        }
        else if (LevelName == "Mission13" || LevelName == "Mission 13" || LevelName == "Mission18" || LevelName == "Mission 18" || LevelName == "Mission40" ||
            LevelName == "Mission 40" || LevelName == "Mission47" || LevelName == "Mission 47" || LevelName == "Mission64" || LevelName == "Mission 64" || 
            LevelName == "Mission78" || LevelName == "Mission 78" || LevelName == "Mission87" || LevelName == "Mission 87" || LevelName == "Mission95" ||
            LevelName == "Mission 95")
        {
            EnemySpawner[12].gameObject.SetActive(true);
            killTarget = 25;
            time = 1000;
        }
        else if (LevelName == "Mission14" || LevelName == "Mission 14" || LevelName == "Mission38" || LevelName == "Mission 38" || LevelName == "Mission43" ||
            LevelName == "Mission 43" || LevelName == "Mission57" || LevelName == "Mission 57" || LevelName == "Mission65" || LevelName == "Mission 65" || 
            LevelName == "Mission72" || LevelName == "Mission 72" || LevelName == "Mission81" || LevelName == "Mission 81" || LevelName == "Mission100" ||
            LevelName == "Mission 100")
        {
            EnemySpawner[13].gameObject.SetActive(true);
            killTarget = 27;
            time = 1000;
        }
        else if (LevelName == "Mission15" || LevelName == "Mission 15")
        {
            EnemySpawner[14].gameObject.SetActive(true);
            killTarget = 30;
            time = 1000;
        }
        else
        {
            // Unmatched names activate no spawner. Random.Range with int arguments excludes the
            // upper bound, so the target is 4 to 9.
            killTarget = Random.Range(4, 10);
            time = 1000;
        }
    }
    /// <summary>
    /// Fades the opening overlay from its current alpha to transparent over three seconds. Ignoring
    /// timeScale is off, so a paused game freezes the fade.
    /// </summary>
    private void FadeOut()
    {
        fadeOutImage.CrossFadeAlpha(0.0f, 3.0f, false);
    }
    // Update is called once per frame
     void Update()
    {
        // Minutes and seconds both come from the whole seconds left. For example, 125.7 gives "2"
        // and "5", and 59.6 gives "0" and "59".
        string minutes = ((int)time / 60).ToString();
        string seconds = ((int)time % 60).ToString();
        // These readouts are rewritten every frame, even after the mission ends. The time shown
        // therefore keeps falling during the one-second wait and settles once timeScale reaches 0.
        EnemyKilled_PopUpText.text = "Kill +" + moneyGainedText;
        MoneyGainedTextLoseMenu.text = string.Empty + Variables.playerMoneyGained;
        MoneyGainedTextWonMenu.text = string.Empty + Variables.playerMoneyGained;
        // Saves on every frame, not only at the end of a mission.
        SavedVariables.SaveVariables();
        EnimiesKilledLoseMenuText.text = string.Empty + EnimesToKill;
        EnimiesKilledWonMenuText.text = string.Empty + EnimesToKill;
        TimeLoseMenuText.text = string.Empty + minutes + ":" + seconds;
        TimeWonMenuText.text = string.Empty + minutes + ":" + seconds;
        HeadShotLoseMenuText.text = string.Empty + HeadShots;
        HeadShotWonMenuText.text = string.Empty + HeadShots;
        LevelNameLoseMenuText.text = string.Empty + MadLevelManager.MadLevel.currentLevelName;
        LevelNameWonMenuText.text = string.Empty + MadLevelManager.MadLevel.currentLevelName;
        // HUD counter, for example "3 / 7" after three kills on a seven-kill mission.
        EnimiesText.text = EnimesToKill + " / " + killTarget;
        TimeText.text = minutes + ":" + seconds;
        // The clock is decremented after the texts are written, so the display lags the clock by
        // one frame.
        time -= Time.deltaTime;
        // The end is started once: later frames, even at a timeScale of 0, start no more
        // coroutines.
        if (missionEnded)
        {
            return;
        }
        // A clock of exactly 0 still lands here, so a kill on the last frame wins; only a negative
        // clock reaches the lose branch.
        if (time >= 0)
        {
            // The killTarget > 0 guard keeps the mission from counting as won before a target
            // has been set.
            if (EnimesToKill >= killTarget && killTarget > 0)
            {
                // Stars follow the time left at the win: 85 seconds gives three, 50 gives two and
                // 10 gives one, and every tier marks the level completed. The last tier always
                // holds here, because the outer check already required time >= 0.
                if (time >= 80)
                {
                    // Player earned 3 stars and completed the level. Save progress:
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_2", true);
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_3", true);
                    MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);

                }
                else if (time >= 40)
                {
                    // Player earned 2 stars and completed the level. Save progress:
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_2", true);
                    MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
                }
                else if (time >= 0)
                {
                    // Player earned 1 star and completed the level. Save progress:
                    MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1", true);
                    MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
                }
                // Set before the coroutine starts, so every later frame returns early.
                missionEnded = true;
                // Starts the one-second fade to opaque that the end coroutine waits out.
                FadeIn();
                StartCoroutine(Co_waitToShowWonMenu());
            }
        }
      else if (time <= 0)
      {
            // Loss: the clock has gone negative without the target met, and nothing is written to
            // the level profile.
            missionEnded = true;
            FadeIn();
            StartCoroutine(Co_waitToShowLoseMenu());
        }
    }
    /// <summary>
    /// Shown one scaled second after the win, to let the fade-in finish. The fade
    /// overlay is then hidden, the ad is requested, and the game freezes.
    /// </summary>
    IEnumerator Co_waitToShowWonMenu()
    {
        yield return new WaitForSeconds(1f);
        FadeInImage.gameObject.SetActive(false);
        UnityAdManager.showUnityVideoAd();
        WonMenu.gameObject.SetActive(true);
        paused = true;
        Time.timeScale = 0f;
     }
    /// <summary>
    /// Same sequence as the win path, but it also shows the out-of-time notice with the lose menu.
    /// WaitForSeconds counts scaled time, so the wait only passes while timeScale is above 0.
    /// </summary>
    IEnumerator Co_waitToShowLoseMenu()
    {
        yield return new WaitForSeconds(1f);
        FadeInImage.gameObject.SetActive(false);
        UnityAdManager.showUnityVideoAd();
        OutOfTime.gameObject.SetActive(true);
        LoseMenu.gameObject.SetActive(true);
        paused = true;
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Fades the end overlay to opaque over one second; like FadeOut, it follows timeScale.
    /// </summary>
    private void FadeIn()
    {
        fadeInImage.CrossFadeAlpha(1.0f, 1.0f, false);
    }
    /// <summary>
    /// Goes to the level menu scene, clears the money gained this mission and saves. timeScale is
    /// put back to 1 because the end menus leave it at 0, and the value is global, so it carries
    /// into the next scene.
    /// </summary>
    public void menuButtonPressed()
    {
        MadLevelManager.MadLevel.LoadLevelByName("LevelMenu");
        Variables.playerMoneyGained = 0;
        SavedVariables.SaveVariables();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Loads whatever MadLevel treats as the next level, with the same money reset, save and
    /// timeScale restore as the menu button.
    /// </summary>
    public void ContinueButtonPressed()
    {
        MadLevelManager.MadLevel.LoadNextAsync();
        Variables.playerMoneyGained = 0;
        SavedVariables.SaveVariables();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Reloads the current scene by name at once, without the short delay of RestartButtonPressed;
    /// Start then resets the counters.
    /// </summary>
    public void RetryButtonPressed()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Variables.playerMoneyGained = 0;
        SavedVariables.SaveVariables();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Opens the inventory and freezes the game; CanalButtonPressed undoes both.
    /// </summary>
    public void InventoryButtonPressed()
    {
        InventoryPanal.gameObject.SetActive(true);
        Time.timeScale = 0f;
    }
    /// <summary>
    /// timeScale is set back to 1 right after the coroutine starts, which lets its scaled
    /// 0.1-second wait pass before the panel closes. If timeScale stayed 0, the wait would never
    /// end.
    /// </summary>
    public void CanalButtonPressed()
    {
        StartCoroutine(Co_CanalButtonPressed());
        Time.timeScale = 1f;
    }
    IEnumerator Co_CanalButtonPressed()
    {
        yield return new WaitForSeconds(.1f);
        InventoryPanal.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the pause menu and freezes time; unlike the end coroutines, it leaves the static
    /// paused flag alone.
    /// </summary>
    public void PauseButtonClicked()
    {
        PauseMenu.gameObject.SetActive(true);
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Same pattern as closing the inventory: time resumes so the delayed hide can run.
    /// </summary>
    public void ResumeButtonPressed()
    {
        StartCoroutine(Co_ResumeButtonPressed());
        Time.timeScale = 1f;
    }
    IEnumerator Co_ResumeButtonPressed()
    {
        yield return new WaitForSeconds(.1f);
        PauseMenu.gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears the money gained and saves at once, then reloads the active scene 0.1 seconds later;
    /// timeScale must be 1 for that delay to pass.
    /// </summary>
    public void RestartButtonPressed()
    {
        StartCoroutine(Co_RestartButtonPressed());
        Variables.playerMoneyGained = 0;
        SavedVariables.SaveVariables();
        Time.timeScale = 1f;
    }
    IEnumerator Co_RestartButtonPressed()
    {
        yield return new WaitForSeconds(.1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void SettingButtonPressed()
    {
        StartCoroutine(Co_SettingButtonPressed());
    }
    IEnumerator Co_SettingButtonPressed()
    {
        // Unfreezes briefly so the scaled 0.1-second wait can pass, then freezes again before
        // swapping the pause menu for the settings panel.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(.1f);
        Time.timeScale = 0f;
        SettingPanal.gameObject.SetActive(true);
        PauseMenu.gameObject.SetActive(false);
    }
    public void SettingBackButtonPressed()
    {
        StartCoroutine(Co_SettingBackButtonPressed());
    }
    IEnumerator Co_SettingBackButtonPressed()
    {
        // Mirror of Co_SettingButtonPressed: it returns from the settings panel to the pause menu,
        // with time frozen again.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(.1f);
        Time.timeScale = 0f;
        SettingPanal.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(true);

    }
    /// <summary>
    /// Like RestartButtonPressed, except that the delayed load goes to the main menu scene through
    /// MadLevel.
    /// </summary>
    public void MainMenuButtonPressed()
    {
        StartCoroutine(Co_MainMenuButtonPressed());
        Variables.playerMoneyGained = 0;
        SavedVariables.SaveVariables();
        Time.timeScale = 1f;
    }
    IEnumerator Co_MainMenuButtonPressed()
    {
        yield return new WaitForSeconds(.1f);
        MadLevelManager.MadLevel.LoadLevelByName("MainMenu");
    }
    public void RequestRating () {
        Application.OpenURL("market://details?id=" + Application.identifier);
}
public void ShareURL ()
{
        Application.OpenURL(UrlToShare);
}

}
