/*
 * Reads and writes the game's save and preference objects as BinaryFormatter files under Unity's
 * persistent data path, with file names prefixed by the current Steam user's ID. Save and
 * SavePrefs create or overwrite a file. Load reads any path back and returns null when the file is
 * absent or cannot be read. Every formatter comes from GetBinaryFormatter, which attaches
 * SaveTypesBinder, so reading accepts only the save's own types.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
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
        // File.Create replaces an existing file of the same user, so each save overwrites the
        // previous one.
        FileStream fileStream = File.Create(path);
        Debug.Log("path for save:" + path);
        formatter.Serialize(fileStream, saveData);

        fileStream.Close();

        // True comes back whenever the method finishes; a failure to create or write the file
        // throws instead of returning false.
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
        // Null is returned both for a missing file and when deserializing fails, which includes a
        // type refused by SaveTypesBinder; the file is closed on both paths.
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
            // File.Delete does not throw for a file that is absent; other failures are logged
            // instead of thrown.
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
        // A binder's BindToType runs only while reading, so writing is unaffected.
        formatter.Binder = new SaveTypesBinder();
        return formatter;
    }

    // A file read back may hold only what the game writes: SaveData or SystemPlayerDataForPrefs and
    // the types of their fields, down to the framework's (List<T>, its array, string); any other
    // type stops the read, and Load returns null.
    class SaveTypesBinder : SerializationBinder
    {
        static HashSet<Type> saveTypes;

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Built once, on the first type bound, and then shared by every formatter.
            if (saveTypes == null)
            {
                saveTypes = new HashSet<Type>();
                AddWithFieldTypes(typeof(SaveData));
                AddWithFieldTypes(typeof(SystemPlayerDataForPrefs));
            }
            Type type = Type.GetType(typeName + ", " + assemblyName);
            // The name must resolve to a loadable type that is in the set, or deserializing stops
            // with this exception.
            if (type == null || !saveTypes.Contains(type))
                throw new SerializationException("Not a type of the save: " + typeName);
            return type;
        }

        static void AddWithFieldTypes(Type type)
        {
            // Returning on a type already present avoids repeat work and ends the walk on types
            // that refer to themselves. For example, a List<SeedObjProfile> field adds the list,
            // its private SeedObjProfile[] array and SeedObjProfile, then the string, bool, float
            // and int types of its fields.
            if (!saveTypes.Add(type))
                return;
            if (type.IsArray)
                AddWithFieldTypes(type.GetElementType());
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsNotSerialized)
                    AddWithFieldTypes(field.FieldType);
        }
    }


}
