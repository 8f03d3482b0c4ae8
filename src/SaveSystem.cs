using System.IO;
using UnityEngine;

/// <summary>
/// Keeps StoreData as JSON at persistentDataPath/game.data.
/// </summary>
public static class SaveSystem 
{

    static string path = Application.persistentDataPath + "/game.data";
    /// <summary>
    /// A shared cache that every save copies into before serializing.
    /// </summary>
    static StoreData storeData = new StoreData();

    public static void SaveData(StoreData data) 
    {
        // FileMode.Create truncates, so each save replaces the whole file.
        FileStream stream = new FileStream(path, FileMode.Create);

        //set the store data
        storeData.gems = data.gems;
        storeData.candyBongs = data.candyBongs;
        storeData.dash = data.dash;
        storeData.selectedPlayer = data.selectedPlayer;
        // Array reference assignment: the cache shares the caller's players array.
        storeData.players = data.players;

        //serialize the store data
        StreamWriter writer = new StreamWriter(stream);
        // Text reaches the file when the writer is closed below, and closing the writer also
        // closes the FileStream.
        writer.Write(JsonUtility.ToJson(storeData));

        //close the stream
        writer.Close();
    }

    /// <summary>
    /// Copies only gems and candy bongs; the other fields are written as the save file holds them.
    /// </summary>
    public static void UpdateData(StoreData data) 
    {
        // Read before FileMode.Create empties the file.
        StoreData saved = LoadData();
        if(saved != null) 
        {
            storeData = saved;
        }
        FileStream stream = new FileStream(path, FileMode.Create);

        //set the store data
        storeData.gems = data.gems;
        storeData.candyBongs = data.candyBongs;

        //serialize the store data
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(JsonUtility.ToJson(storeData));

        //close the stream
        writer.Close();
    }

    public static StoreData LoadData() 
    {
        if(File.Exists(path)) 
        {
            FileStream stream = new FileStream(path, FileMode.Open);

            //deserialize the store data
            StreamReader reader = new StreamReader(stream);
            StoreData localStoreData = JsonUtility.FromJson<StoreData>(reader.ReadToEnd());

            //close the stream
            reader.Close();

            return localStoreData;
        }
        // Callers get null when no save file exists.
        return null;
    }
}
