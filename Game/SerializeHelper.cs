/*
 * Saves an object graph to PlayerPrefs by writing it with BinaryFormatter and storing the bytes as
 * a Base64 string under the key, and loads it back by the reverse path. Loading installs
 * SaveDataBinder, which accepts only types from four assemblies: the core library, the assemblies
 * holding Uri and HashSet, and this game's own. It also rejects delegate types and generic types
 * with any argument outside those assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class SerializeHelper
{
    /// <summary>
    /// セーブします
    /// </summary>
    /// <typeparam name="T">セーブするデータの型</typeparam>
    /// <param name="prefKey">キー名</param>
    /// <param name="serializableObject">セーブするデータ</param>
    public static void Serialize<T>(string prefKey, T serializableObject)
    {
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binFormatter = new BinaryFormatter();

        // BinaryFormatter throws SerializationException if a type in the graph is not marked
        // serializable, and then nothing is written to PlayerPrefs.
        binFormatter.Serialize(memStream, serializableObject);

        string saveData = Convert.ToBase64String(memStream.ToArray());
        PlayerPrefs.SetString(prefKey, saveData);
    }

    /// <summary>
    /// ロードします
    /// </summary>
    /// <typeparam name="T">ロードするデータの型</typeparam>
    /// <param name="prefKey">キー名</param>
    /// <returns></returns>
    public static T Deserialize<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            // A missing key gives null for reference types and zero or empty for value types, so
            // the caller cannot tell "never saved" from a saved default.
            return default(T);
        }

        BinaryFormatter binFormatter = new BinaryFormatter();
        binFormatter.Binder = new SaveDataBinder();
        string saveData = PlayerPrefs.GetString(prefKey);
        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(saveData));

        // If the stored graph's root is not a T, the cast throws InvalidCastException.
        return (T)binFormatter.Deserialize(memStream);
    }

    /// <summary>
    /// ロード時に復元できる型を制限します
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        private static readonly Assembly[] AllowedAssemblies =
        {
            typeof(object).Assembly,
            typeof(Uri).Assembly,
            typeof(HashSet<>).Assembly,
            typeof(SerializeHelper).Assembly,
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, so an unknown type ends up
            // in the same exception as a disallowed one.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("許可されていない型です: " + typeName);
            }
            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                // Arrays are judged by their element type, so int[][] recurses down to int.
                return IsAllowed(type.GetElementType());
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            // Matches by assembly identity, not by namespace, so any type in this game's assembly
            // passes.
            if (Array.IndexOf(AllowedAssemblies, type.Assembly) < 0)
            {
                return false;
            }
            // Arguments are checked recursively, so Dictionary<string, List<Foo>> passes only if
            // Foo's assembly is allowed too.
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
