using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using Steamworks;

public class SerializationManager
{

    public static string GetSaveFileLocation()
    {
        return Application.persistentDataPath + "/saves/Save.save";
    }

    public static bool Save(string saveName, SaveData saveData)
    {
        BinaryFormatter formatter = GetBinaryFormatter();

        if (!Directory.Exists(Application.persistentDataPath + "/saves"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/saves");
        }

        string steamId = "";
        steamId = SteamUser.GetSteamID().ToString() ?? "";

        string path = Application.persistentDataPath + "/saves/" + steamId + "-Save.save";
        FileStream fileStream = File.Create(path);
        Debug.Log("path for save:" + path);
        formatter.Serialize(fileStream, saveData);

        fileStream.Close();

        return true;
    }

    public static bool SavePrefs(object saveData)
    {
        string steamId = "";
        steamId = SteamUser.GetSteamID().ToString() ?? "";

        BinaryFormatter formatter = GetBinaryFormatter();

        if (!Directory.Exists(Application.persistentDataPath + "/saves"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/saves");
        }

        string path = Application.persistentDataPath + "/" + steamId + "-SystemPlayerDataForPrefs.conf";

        FileStream fileStream = File.Create(path);
        Debug.Log("path for save:" + path);
        formatter.Serialize(fileStream, saveData);

        fileStream.Close();

        return true;
    }
    public static bool HasSave(string path)
    {
        if (!File.Exists(path))
            return false;
        else
            return true;
    }

    public static object Load(string path)
    {
        if (!File.Exists(path))
            return null;
        BinaryFormatter formatter = GetBinaryFormatter();
        FileStream file = File.Open(path, FileMode.Open);

        try
        {
            object save = formatter.Deserialize(file);
            file.Close();
            return save;
        }
        catch
        {
            Debug.LogErrorFormat("Filed to load file at path {0}", path);
            file.Close();
            return null;
        }
    }

    public static void DeleteSave(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static BinaryFormatter GetBinaryFormatter()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        return formatter;
    }


}
