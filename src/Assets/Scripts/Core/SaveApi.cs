using System;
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
        var str = Encryptor.crypt(JsonUtility.ToJson(data), crypt_key);
        PlayerPrefs.SetString(save_key, Convert.ToBase64String(Encoding.UTF8.GetBytes(str)));
        PlayerPrefs.Save();
        on_game_saved.dispatch(true);
    }

    public void load(Action<string> on_loaded)
    {
        if (!PlayerPrefs.HasKey(save_key))
        {
            on_loaded(null);
            return;
        }
        var str = PlayerPrefs.GetString(save_key, string.Empty);
        try
        {
            deserialize(str);
        }
        catch (FormatException)
        {
            on_load_failed.dispatch("stored save data is corrupted");
            return;
        }
        on_loaded(str);
    }

    public string deserialize(string str)
    {
        return Encryptor.crypt(Encoding.UTF8.GetString(Convert.FromBase64String(str)), crypt_key);
    }

    public static void export()
    {
        ClipboardHelper.clipBoard = PlayerPrefs.GetString(save_key, string.Empty);
    }

    public static void import(Action<string> on_loaded)
    {
        on_loaded(ClipboardHelper.clipBoard);
    }
}
