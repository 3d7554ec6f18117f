/*
 * XORs text character by character with a repeating key, and converts objects to bytes and back
 * with BinaryFormatter.
 */
using UnityEngine;
using System.Text;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class Encryptor
{
    #region Xor encryption
    public static string crypt(string text, string key)
    {
        var result = new StringBuilder();

        for (int c = 0; c < text.Length; c++)
        {
            // The key repeats by index, so with a three-character key the fourth character uses
            // key[0]. Running crypt twice with the same key restores the text, and an empty key
            // throws on the modulo.
            char letter = (char)(text[c] ^ key[c % key.Length]);
            result.Append(letter);
        }
        return result.ToString();
    }
    #endregion

    public static byte[] serialize(object obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        // Every type in the object graph must be marked Serializable, or Serialize throws.
        bf.Serialize(ms, obj);
        var bytes = ms.ToArray();
        ms.Close();
        return bytes;
    }
    public static T deserialize<T>(byte[] bytes)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(bytes);
        // The cast throws if the bytes hold an object of a different type than T.
        T result = (T)bf.Deserialize(ms);
        ms.Close();
        return result;
    }
}
