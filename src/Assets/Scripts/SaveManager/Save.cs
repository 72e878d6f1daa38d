/*
 * Serializes a GameData to JSON at a path, using "Assets/Resources/Data/saveData.json" when the
 * path is null or empty. SaveData just forwards to SaveGame with the arguments in the other order.
 */
using UnityEngine;
using System.IO;


[System.Serializable]
public class Save
{
    public static GameData gameData = new GameData();

    public static void SaveData(GameData gameData, string path)
    {
        SaveGame(path, gameData);
    }

    public static void SaveGame(string path, GameData gameData)
    {
        path = string.IsNullOrEmpty(path) ? "Assets/Resources/Data/saveData.json" : path;

        string jsonString = JsonUtility.ToJson(gameData);

        // Creates or truncates the file and closes it at once, releasing the handle before
        // WriteAllText opens the file again.
        StreamWriter outStream = System.IO.File.CreateText(path);
        outStream.Close();

        System.IO.File.WriteAllText(path, jsonString);
    }
}
