/*
 * Drives the main menu scene. On start it initialises the Google Mobile Ads SDK, loads saved data,
 * seeds defaults on the first launch and syncs the mute toggle with the saved mute state. Every
 * frame it reapplies the saved quality level, shows the player's money and saves. The button
 * handlers switch panels by setting each panel's active state, while others load scenes, quit, or
 * open the store and share links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class MainMenuManager : MonoBehaviour
{
    
    /// <summary>
    /// Quality index read back from PlayerPrefs on every frame.
    /// </summary>
    int QulityNum;
    public string UrlToShare;
    
    public Text MoneyText;
  
    public GameObject mainMenu;
    public GameObject WeaponMainMenu;

    public GameObject WeaponsPanal;
    public GameObject GearsPanal;

    public GameObject WeaponsPanalButtonBackG;
    public GameObject GearsPanalButtonBackG;

    public GameObject SubmainPanal;

    public GameObject ShopPanal;
    public GameObject SettingPanal;
    public GameObject MapPanal;
    public GameObject loadingPanal;

    public GameObject firstTimetext;

    public GameObject backButton;

    public Toggle toggleAudioMute;

    
    public string appId;

    int firstRun;
    // Start is called before the first frame update
    void Start()
    {
        MobileAds.Initialize(appId);

        SavedVariables.Load();
        // The first launch is detected by the key being absent, since GetInt then returns the
        // default 1. The key is set to 0 at once, so this block runs only while that saved key is
        // missing.
        if (PlayerPrefs.GetInt("FIRSTTIMEOPENING", 1) == 1)
        {
            firstTimetext.gameObject.SetActive(true);
            Debug.Log("First Time Opening");
            PlayerPrefs.SetInt("FIRSTTIMEOPENING", 0);
            // Default indices for Setting_script's quality and frame-rate dropdowns; there,
            // frame-rate index 2 means 30 frames a second.
            PlayerPrefs.SetInt("SelectedQuality", 2);
            PlayerPrefs.SetInt("FrameRates", 2);
            Variables.totalHealthPacks = 888888888;
            Variables.totalGernades = 888888888;
            // These are the values Setting_script loads into its sensitivity and smoothness
            // sliders.
            Variables.SensitivityValue = 3f;
            Variables.SmoothnessValue = 0.3f;
            Variables.playerMoney = 888888888;
            SavedVariables.SaveVariables();
        }
        else
        {
            Debug.Log("NOT First Time Opening");
        }
        // A saved MuteState of 1 turns the toggle off; any other value, including the default 0
        // when nothing is saved, turns it on.
        int MuteStateNumber = PlayerPrefs.GetInt("MuteState");
        if (MuteStateNumber == 1)
         {
         toggleAudioMute.isOn = false;
         }
        else
         {
         toggleAudioMute.isOn = true;
         }
        // Hidden until a handler opens a panel other than the main menu.
        backButton.gameObject.SetActive(false);
    }

    IEnumerator waitToCloseMapPanels()
    {
        yield return new WaitForSeconds(1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplies the saved quality every frame, so an index saved by Setting_script takes
        // effect here without a restart.
        QulityNum = PlayerPrefs.GetInt("SelectedQuality");
        QualitySettings.SetQualityLevel(QulityNum);
        MoneyText.text = string.Empty + Variables.playerMoney;
        SavedVariables.SaveVariables();
    }
    public void loadTestScene()
    {
        SceneManager.LoadScene("level - 1");
    }
    public void loadTestScene1()
    {
        SceneManager.LoadScene("level - 2");
    }

    /// <summary>
    /// The loading panel is shown before the asynchronous load starts, so it stays up until the
    /// scene switches.
    /// </summary>
    public void LevelMenu()
    {
        loadingPanal.gameObject.SetActive(true);
        StartCoroutine(waitToCloseMapPanels());
        SceneManager.LoadSceneAsync("LevelMenu");
    }
    public void Quit()
    {
        Application.Quit();
    }
    public void RequestRating()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public void ShareURL()
    {
        Application.OpenURL(UrlToShare);
    }

    /// <summary>
    /// Opens the weapons menu on its weapons tab; mainMenu is left as it is, as in
    /// SettingButtonPressed.
    /// </summary>
    public void PlayButtonPressed()
    {
        backButton.gameObject.SetActive(true);
        WeaponMainMenu.gameObject.SetActive(true);
        ShopPanal.gameObject.SetActive(false);
        SettingPanal.gameObject.SetActive(false);
        MapPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(true);
        GearsPanal.gameObject.SetActive(false);

        WeaponsPanalButtonBackG.gameObject.SetActive(true);
        GearsPanalButtonBackG.gameObject.SetActive(false);
    }
    public void BackButtonPressed()
    {
        StartCoroutine(waitForClickSound());

    }
     /// <summary>
     /// After a 0.1-second scaled wait, it restores the main menu and hides the weapons menu, shop,
     /// settings and map panels. The weapons tab ends up selected again.
     /// </summary>
     IEnumerator waitForClickSound()
    {
        yield return new WaitForSeconds(.1f);
            backButton.gameObject.SetActive(false);
            mainMenu.gameObject.SetActive(true);
            WeaponMainMenu.gameObject.SetActive(false);
            ShopPanal.gameObject.SetActive(false);
            SettingPanal.gameObject.SetActive(false);
            MapPanal.gameObject.SetActive(false);
            WeaponsPanal.gameObject.SetActive(false);
            GearsPanal.gameObject.SetActive(false);
            WeaponsPanal.gameObject.SetActive(true);
            GearsPanal.gameObject.SetActive(false);

            WeaponsPanalButtonBackG.gameObject.SetActive(true);
            GearsPanalButtonBackG.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Each panel handler writes the full set of panel states, so the result does not depend on
    /// which panel was open. WeaponsPanal ends active because its last SetActive call passes true.
    /// </summary>
    public void ShopButtonPressed()
    {
        backButton.gameObject.SetActive(true);
        mainMenu.gameObject.SetActive(false);
        WeaponMainMenu.gameObject.SetActive(false);
        ShopPanal.gameObject.SetActive(true);
        SettingPanal.gameObject.SetActive(false);
        MapPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(false);
        GearsPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(true);
        GearsPanal.gameObject.SetActive(false);

        WeaponsPanalButtonBackG.gameObject.SetActive(true);
        GearsPanalButtonBackG.gameObject.SetActive(false);
    }
    public void SettingButtonPressed()
    {
        backButton.gameObject.SetActive(true);

        WeaponMainMenu.gameObject.SetActive(false);
        ShopPanal.gameObject.SetActive(false);
        SettingPanal.gameObject.SetActive(true);
        MapPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(false);
        GearsPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(true);
        GearsPanal.gameObject.SetActive(false);

        WeaponsPanalButtonBackG.gameObject.SetActive(true);
        GearsPanalButtonBackG.gameObject.SetActive(false);
    }
    public void mapButtonPressed()
    {
        backButton.gameObject.SetActive(true);
        mainMenu.gameObject.SetActive(false);
        WeaponMainMenu.gameObject.SetActive(false);
        ShopPanal.gameObject.SetActive(false);
        SettingPanal.gameObject.SetActive(false);
        MapPanal.gameObject.SetActive(true);
        WeaponsPanal.gameObject.SetActive(false);
        GearsPanal.gameObject.SetActive(false);
        WeaponsPanal.gameObject.SetActive(true);
        GearsPanal.gameObject.SetActive(false);

        WeaponsPanalButtonBackG.gameObject.SetActive(true);
        GearsPanalButtonBackG.gameObject.SetActive(false);
    }
    /// <summary>
    /// This handler and GearsPanalbuttonPressed keep the weapons and gears panels, and their button
    /// backgrounds, mutually exclusive.
    /// </summary>
    public void WeaponsPanalbuttonPressed()
    {
        WeaponsPanal.gameObject.SetActive(true);
        GearsPanal.gameObject.SetActive(false);
        WeaponsPanalButtonBackG.gameObject.SetActive(true);
        GearsPanalButtonBackG.gameObject.SetActive(false);
    }
    public void GearsPanalbuttonPressed()
    {
        WeaponsPanal.gameObject.SetActive(false);
        GearsPanal.gameObject.SetActive(true);
        WeaponsPanalButtonBackG.gameObject.SetActive(false);
        GearsPanalButtonBackG.gameObject.SetActive(true);
    }

}
