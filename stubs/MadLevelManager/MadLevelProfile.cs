// Replacement for MadLevelProfile of the Mad Level Manager plug-in (Unity Asset Store), which no
// registry serves: a level's properties are kept in PlayerPrefs, as the plug-in keeps its profile
// there, under "level name_property".
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevelProfile
    {
        public static void SetLevelBoolean(string levelName, string property, bool value)
        {
            PlayerPrefs.SetInt(levelName + "_" + property, value ? 1 : 0);
        }

        public static void SetCompleted(string levelName, bool completed)
        {
            SetLevelBoolean(levelName, "completed", completed);
        }
    }
}
