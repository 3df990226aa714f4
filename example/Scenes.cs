using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene setup: builds each scene that loads as the game's scenes hold it, in place of the
/// scene files that Unity would load.
/// </summary>
public static class Scenes
{
    // Panels, menus, pop-ups, the out-of-time banner, the first-time text and the back buttons.
    static readonly Regex Hidden = new Regex("Panal$|(?<!^main)Menu$|PopU[pP]$|^OutOfTime$|^firstTimetext$|^backButton");

    const string ShareUrl = "https://example.com/share";

    public static void Build(string scene)
    {
        Application.identifier = "com.example.shooter";
        if (scene == "MainMenu")
        {
            var menu = Script<MainMenuManager>();
            menu.appId = "ca-app-pub-0000000000000000~0000000000";
            menu.UrlToShare = ShareUrl;
            var settings = Settings(menu.SettingPanal);
            menu.toggleAudioMute.onValueChanged.AddListener(isOn => settings.mute());
        }
        else if (scene == "LevelMenu")
        {
            Script<LevelMenu>();
        }
        else
        {
            var manager = Script<LevelManager>();
            manager.UrlToShare = ShareUrl;
            manager.EnemySpawner = new GameObject[15];
            for (int i = 0; i < manager.EnemySpawner.Length; i++)
            {
                manager.EnemySpawner[i] = new GameObject("EnemySpawner " + i);
                manager.EnemySpawner[i].SetActive(false);
            }
            Settings(manager.SettingPanal);
        }
    }

    static T Script<T>() where T : MonoBehaviour => Wire(new GameObject(typeof(T).Name).AddComponent<T>());

    /// <summary>
    /// Setting_script sits on the settings panel, with its controls bound as in the game.
    /// </summary>
    static Setting_script Settings(GameObject panel)
    {
        var settings = Wire(panel.AddComponent<Setting_script>());
        settings.QualityDropDown.onValueChanged.AddListener(settings.SetQuality);
        settings.FrameRateDropDown.onValueChanged.AddListener(settings.SetFrameRate);
        settings.SensitivitySliderValue.onValueChanged.AddListener(value => settings.AdjustSliderSensitivity());
        settings.SmoothnessSliderValue.onValueChanged.AddListener(value => settings.AdjustSliderSmoothness());
        return settings;
    }

    /// <summary>
    /// Gives each public GameObject field, and each UI component field, an object of its own named
    /// after the field.
    /// </summary>
    static T Wire<T>(T script) where T : MonoBehaviour
    {
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject))
            {
                var gameObject = new GameObject(field.Name);
                gameObject.SetActive(!Hidden.IsMatch(field.Name));
                field.SetValue(script, gameObject);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
            }
        }
        return script;
    }
}
