/*
 * Stores and restores whole objects as binary files under the app's persistent data folder, keyed
 * by file name. Save writes with BinaryFormatter, while Load and Delete (which then removes the
 * file) read back through GameTypesBinder, which accepts only types declared in this class's own
 * assembly. IsFileExists and FilePath build the same path from the same name, so a caller can
 * check for a file with the name it later passes to Load.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Reflection;
using System;

public class DataSerialization
{
    /// <summary>
    /// File.Create truncates any existing file first, so a null obj leaves an empty file in place
    /// of the earlier data.
    /// </summary>
    public static void Save(string fileName, object obj)
    {
        var bf = new BinaryFormatter();
        var file = File.Create(FilePath(fileName));
        if (obj != null)
        {
            bf.Serialize(file, obj);
        }

        file.Close();
    }

    /// <summary>
    /// The cast to T throws InvalidCastException if the file holds an object of a different type.
    /// </summary>
    public static T Load<T>(string fileName)
    {
        if (IsFileExists(fileName))
        {
            var bf = new BinaryFormatter();
            bf.Binder = new GameTypesBinder();
            using var file = File.Open(FilePath(fileName), FileMode.Open);
            var loadedObj = (T) bf.Deserialize(file);
            file.Close();
            return (T) Convert.ChangeType(loadedObj, typeof (T));
        }

        return (T) Convert.ChangeType(null, typeof (T));
    }

    public static void Delete(string fileName)
    {
        if (IsFileExists(fileName))
        {
            var bf = new BinaryFormatter();
            bf.Binder = new GameTypesBinder();
            using var file = File.Open(FilePath(fileName), FileMode.Open);
            bf.Deserialize(file);
            file.Close();
            File.Delete(FilePath(fileName));
        }
    }

    public static bool IsFileExists(string fileName)
    {
        return File.Exists(Application.persistentDataPath + "/" + fileName);
    }

    public static string FilePath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }

    // Only types declared in the game's own assembly may be read back from a save file.
    private sealed class GameTypesBinder : SerializationBinder
    {
        /// <summary>
        /// Only the simple name of assemblyName is compared, so its version and culture parts are
        /// ignored; the thrown exception propagates out of Deserialize to the caller.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var gameAssembly = typeof(DataSerialization).Assembly;
            if (new AssemblyName(assemblyName).Name == gameAssembly.GetName().Name)
            {
                var type = gameAssembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }

            throw new SerializationException("Type not allowed in save data: " + typeName);
        }
    }
}
