/*
 * Static load and save of GameData. Loading prefers the binary save file in persistentDataPath.
 * Without it, the default JSON comes from StreamingAssets, read through WWW on Android and through
 * File.ReadAllText elsewhere. Save overwrites the binary file. filePath is set only in Awake, so a
 * JsonLoader component must have woken before LoadGameData takes either JSON branch.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class JsonLoader : MonoBehaviour
{
    [SerializeField]
    public static GameData loadedData;

    static string filePath;
    static string jsonString;

    public static string dbPath = string.Empty;
    static string gameDataFileName = "/gameData.json";
    static string gameDataProjectFilePath = "/StreamingAssets/gameData.json";

    void Awake()
    {
        filePath = Application.streamingAssetsPath + "/gameData.json";
    }

    public static void LoadGameData()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            print(Application.persistentDataPath);

            BinaryFormatter bf = new BinaryFormatter();
            // During deserialization, the assigned SaveBinder takes part in resolving the stored
            // type names.
            bf.Binder = new SaveBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            loadedData = (GameData)bf.Deserialize(file);
            file.Close();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            WWW data = new WWW(filePath);
            // This loop busy-waits on the main thread until the request finishes, so loadedData is
            // set by the time the method returns.
            while (!data.isDone) { }

            jsonString = data.text;

            loadedData = JsonUtility.FromJson<GameData>(jsonString);


        }
        else
        {
            jsonString = File.ReadAllText(filePath);
            loadedData = JsonUtility.FromJson<GameData>(jsonString);
        }
    }

    public static void Save(GameData dataToSave)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing save, so each call replaces the whole file.
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        bf.Serialize(file, dataToSave);
        file.Close();
    }
}
