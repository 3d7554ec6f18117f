/*
 * Static runtime lookup that loads one language's Data asset from Resources. It flattens every
 * group's tagged strings into one list and maps group name, then tag, to a position in that list.
 * Callers resolve a group and tag to an index with get_string_index, then read text by index.
 * Registered ILocalizable objects refresh after each successful load, and also on registration if
 * data is already loaded. Two error messages are appended after the loaded strings, so a failed
 * lookup still returns readable text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

public class LocalController {
    public const string data_folder_name = "data";
    /// <summary>
    /// Objects told to refresh after a load; update_objects skips null entries.
    /// </summary>
    static HashSet<ILocalizable> active_objects = new HashSet<ILocalizable>();
    static readonly Dictionary<string, Dictionary<string, int>> text = new Dictionary<string, Dictionary<string, int>>();
    static readonly List<string> strings = new List<string>();
    const string tag_error = "Tag is not defined";
    const string group_error = "Group is not defined";
    const string string_index_error = "Index out of range";
    /// <summary>
    /// Both are -1 until the first load, so get_string returns string_index_error for a miss before
    /// then.
    /// </summary>
    static int group_error_index = -1;
    static int tag_error_index = -1;

    public static void add_object(ILocalizable obj) {
        active_objects.Add(obj);
        // An object registered before any load is refreshed later, by load_data's update_objects
        // call.
        if(strings.Count > 0)
            obj.on_data_update();
    }
    public static void remove_object(ILocalizable obj) {
        active_objects.Remove(obj);
    }
    static void update_objects() {
        foreach (ILocalizable item in active_objects) {
            if(item != null)
                item.on_data_update();
        }
    }
    public static void init() {
        // Uses the name of Unity's SystemLanguage value, for example "English", which loads
        // "data/English".
        load_data(Application.systemLanguage.ToString());
    }
    public static void init(string language) {
        load_data(language);
    }
    public static int get_string_index(string group, string tag) {
        Dictionary<string, int> dictionary;
        if (text.TryGetValue(group, out dictionary)) {
            int i;
            if (dictionary.TryGetValue(tag, out i)) {
                return i;
            }
            else {
                return tag_error_index;
            }
        }
        else {
            return group_error_index;
        }
    }
    public static string get_string(int index) {
        if (index >= 0 && index < strings.Count)
            return strings[index];
        return string_index_error;
    }
    public static string get_string(string group, string tag) {
        int i = get_string_index(group, tag);
        return get_string(i);
    }
    static void load_data(string language) {
        string path = data_folder_name + "/" + language;
        var data = Resources.Load<Data>(path);
        if(data != null) {
            text.Clear();
            strings.Clear();
            for (int i = 0; i < data.string_groups.groups.Count; i++) {
                var sg = data.string_groups.groups[i];
                for (int j = 0; j < sg.count; j++) {
                    string group = sg.get_name();
                    string tag = sg.get_tag(j);
                    if (!text.ContainsKey(group))
                        text.Add(group, new Dictionary<string, int>());
                    // Example: group "ui" with tags "ok" and "cancel" maps them to 0 and 1 when
                    // the list starts empty. A repeated tag in a group points at the later string,
                    // and the earlier string stays in the list.
                    text[group][tag] = strings.Count;
                    strings.Add(sg.get_value(j));
                }
            }
            // Example: after 5 loaded strings, the tag error sits at 5 and the group error at 6.
            tag_error_index = strings.Count;
            strings.Add(tag_error);

            group_error_index = strings.Count;
            strings.Add(group_error);

            update_objects();
        }
        // The strings have already been copied into the static lists, so the lookup no longer
        // reads the asset.
        Resources.UnloadAsset(data);
    }
}
