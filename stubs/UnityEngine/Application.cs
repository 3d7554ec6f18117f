// Stand-in for UnityEngine (Unity is not here): application, system language, clipboard.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>
        /// Taken from PERSISTENT_DATA_PATH or a Game folder in local app data, not from Unity's
        /// per-app folder.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public enum SystemLanguage
    {
        Afrikaans,
        Arabic,
        Basque,
        Belarusian,
        Bulgarian,
        Catalan,
        Chinese,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Faroese,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Icelandic,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        SerboCroatian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }
}
