// Replacement for MadLevel of the Mad Level Manager plug-in (Unity Asset Store), which no registry
// serves: the members that the game calls. The level configuration is Levels.txt, shipped with the
// game's scripts in src/: one level a line, in play order, as "name;scene".
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
    public static class MadLevel
    {
        static readonly string[][] levels = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Levels.txt"))
            .Select(line => line.Split(';')).ToArray();

        /// <summary>
        /// The level last loaded through MadLevel; a scene loaded through SceneManager leaves it as it was.
        /// </summary>
        public static string currentLevelName { get; private set; }

        public static void LoadLevelByName(string levelName)
        {
            Load(IndexOf(levelName), "no level named " + levelName);
        }

        public static void LoadNextAsync()
        {
            int current = IndexOf(currentLevelName);
            Load(current < 0 ? current : current + 1, "no level after " + currentLevelName);
        }

        static int IndexOf(string levelName) => Array.FindIndex(levels, level => level[0] == levelName);

        static void Load(int index, string error)
        {
            if (index < 0 || index >= levels.Length)
            {
                Debug.LogError("MadLevel: " + error);
                return;
            }
            currentLevelName = levels[index][0];
            SceneManager.LoadScene(levels[index][1]);
        }
    }
}
