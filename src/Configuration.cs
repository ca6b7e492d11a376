/*
 * Reads the text files under the game's data folder and turns them into attack elements, levels
 * and hat sprites stored on the game manager. Attack and level files share one format: all
 * whitespace is stripped, entries end with a semicolon and fields are separated by commas.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Configuration
{
    /// <summary>
    /// The folder where the configuration files are stored
    /// </summary>
    public static string ConfigurationFolder
    {
        get
        {
            return Application.dataPath + @"/Configuration/";
        }
    }

    /// <summary>
    /// Generic function to load a specific configuration file
    /// </summary>
    /// <param name="destination">The file that should be loaded</param>
    /// <returns>The string representation of the file</returns>
    public static string LoadFile(string destination)
    {
        StreamReader reader = new StreamReader(destination);
        string content = reader.ReadToEnd();
        reader.Close();

        return content;
    }

    /// <summary>
    /// Removes all formatting characters from a given string
    /// </summary>
    /// <param name="stringToClean">The string to be reduced</param>
    /// <returns>The reduced string</returns>
    public static string Clean(string stringToClean)
    {
        // Removes every space and tab, not only those at the edges, so names and values in the
        // files cannot contain spaces.
        string cleanedString = stringToClean.Replace(" ", string.Empty);
        cleanedString = cleanedString.Replace("\t", string.Empty);
        cleanedString = cleanedString.Replace("\n", string.Empty);
        return cleanedString.Replace("\r", string.Empty);
    }

    /// <summary>
    /// Loads all configurations involving attacks
    /// </summary>
    /// <returns></returns>
    public static AttackElement[] LoadAttacks()
    {
        string content = LoadFile(ConfigurationFolder + "Attacks.txt");
        content = Clean(content);
        string[] lines = content.Split(';');
        Debug.Log("Loaded attack file with " + lines.Length + " lines in it");
        List<AttackElement> elementList = new List<AttackElement>();
        foreach (string line in lines)
        {
            string[] attributes = line.Split(',');
            // Keeps entries that have exactly nine fields and do not start with a slash, which
            // skips comment entries. The length test comes first, so the empty piece after the
            // final semicolon, which splits into one field, is never indexed.
            if (attributes.Length == 9 && line[0] != '/')
            {
                elementList.Add(new AttackElement(attributes[0], new AttackStruct(attributes)));
            }
        }

        return elementList.ToArray();
    }

    /// <summary>
    /// Loads all files that tell how to build all levels
    /// </summary>
    public static void LoadLevels()
    {
        // Replaces the list on every call instead of adding to it.
        GameManager.I.LevelList = new List<Level>();
        foreach (string filePath in Directory.GetFiles(ConfigurationFolder + "Levels/", "*.txt"))
        {
            // The level name is the file name with its extension, such as Arena.txt. Splitting on
            // the slash works because the folder path given to GetFiles ends with one.
            string fileName = filePath.Split('/').Last();
            StreamReader reader = new StreamReader(filePath);
            string content = reader.ReadToEnd();
            reader.Close();
            string cleanedContent = Clean(content);
            GameManager.I.LevelList.Add(new Level(fileName, cleanedContent.Split(';')));
        }
    }

    // Call this for loading hats
    public static void LoadHats()
    {
        GameManager.I.HatSprites = Resources.LoadAll<Sprite>("Sprites/Hats");
    }
}
