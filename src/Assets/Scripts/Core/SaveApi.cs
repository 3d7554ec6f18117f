/*
 * Stores the player save in PlayerPrefs as Base64 of the UTF-8 bytes of Encryptor.crypt applied to
 * the JsonUtility JSON. Results are reported through two dispatchers. load passes the stored
 * Base64 text, not the decoded JSON, to its callback, and only after checking that it decodes.
 * export signs GM.data and writes the same text to the clipboard and to a local file, which import
 * reads back.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class SaveApi
{
    const string save_key = "save";
    const string crypt_key = "idle";

    public readonly EventDispatcher<string> on_load_failed = new EventDispatcher<string>();
    public readonly EventDispatcher<bool> on_game_saved = new EventDispatcher<bool>();

    public void save(PlayerSave data)
    {
        PlayerPrefs.SetString(save_key, serialize(data));
        PlayerPrefs.Save();
        on_game_saved.dispatch(true);
    }

    public void load(Action<string> on_loaded)
    {
        if (!PlayerPrefs.HasKey(save_key))
        {
            // With no save stored yet, the callback gets null.
            on_loaded(null);
            return;
        }
        var str = PlayerPrefs.GetString(save_key, string.Empty);
        try
        {
            // Decoding here is only a check and its result is discarded. Malformed Base64 raises
            // FormatException, which fires on_load_failed and skips on_loaded; other exception
            // types are not caught.
            deserialize(str);
        }
        catch (FormatException)
        {
            on_load_failed.dispatch("stored save data is corrupted");
            return;
        }
        on_loaded(str);
    }

    static string serialize(PlayerSave data)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(Encryptor.crypt(JsonUtility.ToJson(data), crypt_key)));
    }

    public string deserialize(string str)
    {
        // Undoes the Base64 and UTF-8 steps, then applies crypt with the same key.
        return Encryptor.crypt(Encoding.UTF8.GetString(Convert.FromBase64String(str)), crypt_key);
    }

    static string local_path => Path.Combine(Application.persistentDataPath, SettingsWindow.local_save);

    public static void export()
    {
        GM.data.sign();
        var str = serialize(GM.data);
        ClipboardHelper.clipBoard = str;
        Directory.CreateDirectory(Path.GetDirectoryName(local_path));
        File.WriteAllText(local_path, str);
    }

    public static void import(Action<string> on_loaded)
    {
        // A missing file gives null, as an empty load does.
        on_loaded(File.Exists(local_path) ? File.ReadAllText(local_path) : null);
    }
}
