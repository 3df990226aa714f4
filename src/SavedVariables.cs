/*
 * Copies the six Variables fields to and from PlayerPrefs, under keys matching the field names.
 * Load overwrites every field, so a key never saved sets its field to 0.
 */
using UnityEngine;

/// <summary>
/// Keeps Variables in PlayerPrefs, each under its own name. A key never saved reads as 0.
/// </summary>
public class SavedVariables
{
    public static void Load()
    {
        Variables.playerMoney = PlayerPrefs.GetInt("playerMoney");
        Variables.playerMoneyGained = PlayerPrefs.GetInt("playerMoneyGained");
        Variables.totalHealthPacks = PlayerPrefs.GetInt("totalHealthPacks");
        Variables.totalGernades = PlayerPrefs.GetInt("totalGernades");
        // GetFloat takes no default here, so an unsaved setting reads 0f.
        Variables.SensitivityValue = PlayerPrefs.GetFloat("SensitivityValue");
        Variables.SmoothnessValue = PlayerPrefs.GetFloat("SmoothnessValue");
    }
    /// <summary>
    /// Writes all six keys on each call, replacing any value stored there directly.
    /// </summary>
    public static void SaveVariables()
    {
        PlayerPrefs.SetInt("playerMoney", Variables.playerMoney);
        PlayerPrefs.SetInt("playerMoneyGained", Variables.playerMoneyGained);
        PlayerPrefs.SetInt("totalHealthPacks", Variables.totalHealthPacks);
        PlayerPrefs.SetInt("totalGernades", Variables.totalGernades);
        PlayerPrefs.SetFloat("SensitivityValue", Variables.SensitivityValue);
        PlayerPrefs.SetFloat("SmoothnessValue", Variables.SmoothnessValue);
    }
}
