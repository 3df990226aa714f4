/*
 * Shows the player's saved money in the level menu and, on the back button, returns to the main
 * menu scene after a 0.1-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelMenu : MonoBehaviour
{

    
    public Text MoneyText;
    public GameObject World1Panal;
    public GameObject World2Panal;
    public GameObject MapPanal;
    public GameObject backButton1;
    public GameObject backButton2;

    // Start is called before the first frame update
    void Start()
    {
        MoneyText.text = string.Empty + Variables.playerMoney;
    }

    /// <summary>
    /// The wait counts scaled time, so it only passes while timeScale is above 0.
    /// </summary>
    public void BackButtonPressed1()
    {
        StartCoroutine(BackButton1Wait());
    }
    IEnumerator BackButton1Wait()
    {
        yield return new WaitForSeconds(.1f);
        SceneManager.LoadScene("MainMenu");
    }
}
