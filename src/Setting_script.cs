/*
 * Backs the settings panel. On start it loads saved values into the dropdowns and sliders. Its
 * handlers write changes to Variables or PlayerPrefs and apply them to Unity's audio, quality and
 * frame-rate settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting_script : MonoBehaviour
{
    /// <summary>
    /// Flipped by each mute call. It is not read from PlayerPrefs here, so it starts from its
    /// inspector value.
    /// </summary>
    public bool isMute;
    public Dropdown FrameRateDropDown;
    public Dropdown QualityDropDown;
    public float sensitivityVal;
    public float smoothnessVal;
    public Slider SensitivitySliderValue;
    public Slider SmoothnessSliderValue;
    // Start is called before the first frame update
    void Start()
    {
      
        SavedVariables.Load();
        QualityDropDown.value = PlayerPrefs.GetInt("SelectedQuality");
        FrameRateDropDown.value = PlayerPrefs.GetInt("FrameRates");
        SensitivitySliderValue.value = Variables.SensitivityValue;
        SmoothnessSliderValue.value = Variables.SmoothnessValue;
    }
    public void AdjustSliderSensitivity()
    {

        sensitivityVal = SensitivitySliderValue.value;
        Variables.SensitivityValue = sensitivityVal;
        SavedVariables.SaveVariables();
    }
    public void AdjustSliderSmoothness()
    {
        smoothnessVal = SmoothnessSliderValue.value;
        Variables.SmoothnessValue = smoothnessVal;
        SavedVariables.SaveVariables();
    }
    public void mute()
    {
        isMute = !isMute;
        if (isMute)
        {
            // AudioListener.pause halts all audio; MainMenuManager reads a MuteState of 1 to show
            // its toggle as off.
            AudioListener.pause = true;
            PlayerPrefs.SetInt("MuteState", 1);
        }
        else
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("MuteState", 0);
        }
    }
    /// <summary>
    /// Applies the level immediately and saves the index that MainMenuManager reapplies every
    /// frame.
    /// </summary>
    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        PlayerPrefs.SetInt("SelectedQuality", qualityIndex);
    }
    /// <summary>
    /// Indices 0 to 3 map to 15, 20, 30 and 60 frames a second; any other index changes nothing and
    /// is not saved.
    /// </summary>
    public void SetFrameRate(int Index)
    {
        if (Index == 0)
        {
            Application.targetFrameRate = 15;
            PlayerPrefs.SetInt("FrameRates", Index);
        }
        else if (Index == 1)
        {
            Application.targetFrameRate = 20;
            PlayerPrefs.SetInt("FrameRates", Index);
        }
        else if (Index == 2)
        {
            Application.targetFrameRate = 30;
            PlayerPrefs.SetInt("FrameRates", Index);
        }
        else if (Index == 3)
        {
            Application.targetFrameRate = 60;
            PlayerPrefs.SetInt("FrameRates", Index);
        }
    }
}
