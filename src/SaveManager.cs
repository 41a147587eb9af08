/*
 * Writes and reads save strings as JSON files in a Saves folder under the persistent data path.
 * Init creates the folder, Save builds a file name from the save mode and GameManager's current
 * section, and Load returns a file's text, or null when the file doesn't exist. Init has to run
 * before the first Save, because File.WriteAllText doesn't create missing folders.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SaveManager
{
    public static readonly string SAVE_FOLDER = Application.persistentDataPath + "/Saves/";

    public static void Init()
    {
        if(!Directory.Exists(SAVE_FOLDER))
        {
            Directory.CreateDirectory(SAVE_FOLDER);
        }
    }

    public static void Save(string saveString, string mode)
    {
        // Only the modes "sections" and "scavengeables" write a file; any other mode string is
        // ignored.
        if(mode == "sections")
        {

            int index;

            switch (GameManager.Instance.currentSection)
            {
                // Section4 is written as saveSection5.json. Every section not listed writes
                // saveSection0.json, so those sections share one file.
                case Sections.Section4: index = 5; break;
                case Sections.Section62: index = 6; break;
                case Sections.Section7: index = 7; break;
                default: index = 0; break;
            }
            File.WriteAllText(SAVE_FOLDER + "saveSection" + index + ".json", saveString);
        }
        else if(mode == "scavengeables")
        {

            int index;

            switch (GameManager.Instance.currentSection)
            {
                // In this mode Section4 maps to prfectedItem4.json, and unlisted sections share
                // prfectedItem0.json.
                case Sections.Section4: index = 4; break;
                case Sections.Section62: index = 6; break;
                case Sections.Section7: index = 7; break;
                default: index = 0; break;
            }
            File.WriteAllText(SAVE_FOLDER + "prfectedItem" + index + ".json", saveString);
        }
    }

    public static string Load(string path)
    {
        if (File.Exists(path))
        {
            string saveString = File.ReadAllText(path);
            return saveString;
        }
        else
        {
            // A missing file gives callers null rather than an empty string.
            return null;
        }
    }

}
