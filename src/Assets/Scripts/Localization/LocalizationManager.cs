/*
 * Editor-side schema for localization. It keeps the master list of groups and tags and repeats
 * each add, rename, remove and retag on the string groups of every Data asset in
 * localization_data, so all languages keep the same group and tag positions. On enable it reloads
 * every Data asset in the Resources "data" folder and takes the first as default if none is set.
 * The static load path loads this asset once and selects a language. It first builds a
 * group-to-tag table of default values from the groups, then overwrites entries from the chosen
 * Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    public class LocalizationManager : ScriptableObject {
        public const string asset_name = "LocalizationManager";
        public const string asset_folder = "Assets/localization/resources";
        public const string data_folder_name = "data";
        public const string default_string_value = "undefined";
        public const string default_group = "default";

        /// <summary>
        /// Objects notified by update_objects after select_language loads a language.
        /// </summary>
        static HashSet<ILocalizable> active_objects = new HashSet<ILocalizable>();
        /// <summary>
        /// Cached instance; while it is set, load_data does nothing.
        /// </summary>
        static LocalizationManager manager;
        [SerializeField]
        List<Data> localization_data;
        Data current_data;

        /// <summary>
        /// Flat tag list that move_strings copies into the first group.
        /// </summary>
        [SerializeField]
        List<string> string_tags;
        [SerializeField]
        Data default_language;
        [SerializeField]
        List<TagGroup> groups;
        string[] all_strings;

        /// <summary>
        /// Group name to tag to Warper. It is built from groups only on the first select_language
        /// call.
        /// </summary>
        Dictionary<string, Dictionary<string, Warper<string>>> text;
        Dictionary<string, Dictionary<string, int>> text2;

        /// <summary>
        /// Example: "English" gives "Assets/localization/resources/data/English.asset".
        /// </summary>
        public static string get_data_asset_path(string asset_name) {
            return asset_folder + "/" + data_folder_name + "/" + asset_name + ".asset";
        }
        /// <summary>
        /// Only the first call takes effect. A later call with a different language returns at
        /// once, because manager is already set.
        /// </summary>
        static void load_data(string language) {
            if (manager == null) {
                manager = Resources.Load<LocalizationManager>(asset_name);
                manager.select_language(language);
                Resources.UnloadUnusedAssets();
            }
        }

        void OnEnable() {
            reimport_data();
        }
        public void reimport_data() {
            localization_data = new List<Data>(Resources.LoadAll<Data>(data_folder_name));
            // The first asset LoadAll returns becomes the default only when none is stored yet.
            if (default_language == null && localization_data != null && localization_data.Count > 0)
                default_language = localization_data[0];
            if (string_tags == null) {
                string_tags = new List<string>();
            }
            if (groups == null) {
                groups = new List<TagGroup>();
            }
        }

        void select_language(string language) {
            string path = data_folder_name + "/" + language;
            var data = Resources.Load<Data>(path);
            if (data != null) {
                Debug.Log("Loaded language: " + language);
                current_data = data;
                // The table is built once, so a later language replaces Warpers only for the tags
                // its data contains. Any other tag keeps the Warper it already held.
                if (text == null) {
                    text = new Dictionary<string, Dictionary<string, Warper<string>>>();
                    foreach (TagGroup item in groups) {
                        Dictionary<string, Warper<string>> dictionary = new Dictionary<string, Warper<string>>();
                        foreach (string tag in item.tags) {
                            dictionary.Add(tag, new Warper<string>(default_string_value));
                        }
                        text.Add(item.name, dictionary);
                    }
                }
                foreach (TaggedStringGroup item in current_data.string_groups.groups) {
                    for (int i = 0; i < item.count; i++) {
                        // The indexer getter on text needs the group name to exist in groups, or
                        // it throws. Each tag gets a fresh Warper from get_warper.
                        text[item.get_name()][item.get_tag(i)] = item.get_warper(i);
                    }
                }
                update_objects();
            }
            else {
                Debug.Log(language + " language data is not be found");
                // The recursion stops after one step: a missing default language logs once more
                // and ends.
                if (language != default_language.name) {
                    Debug.Log("Loading default language data");
                    select_language(default_language.name);
                }
            }
        }

        void update_objects() {
            foreach (var item in active_objects) {
                item.on_data_update();
            }
        }

        public void add_group(string group_name) {
            groups.Add(new TagGroup(group_name));
            // The new group's position is groups.Count - 1, the same index each Data receives. If
            // a Data's list is out of step, its add_group logs instead of inserting.
            each_data((data) => data.string_groups.add_group(group_name, groups.Count - 1));
        }
        public void rename_group(string group_name, int group_index) {
            groups[group_index].name = group_name;
            each_data((data) => data.string_groups.rename_group(group_name, group_index));
        }
        public void remove_group(int group_index) {
            groups.RemoveAt(group_index);
            each_data((data) => data.string_groups.remove_group(group_index));
            // If the last group was removed, a "default" group is re-added to the master list and
            // to every language.
            check_groups();
        }
        void check_groups() {
            if (groups.Count < 1) {
                Debug.Log("there should be at least one string group in localization manager");
                add_group(default_group);
            }
        }

        public void add_tag(string tag, int group_index) {
            groups[group_index].add_tag(tag);
            // Every language gets the new tag at the end of that group, with the value
            // "undefined".
            each_data((data)=>data.string_groups.add_value(group_index, tag,default_string_value));
        }
        public void remove_tag(int tag_index, int group_index) {
            groups[group_index].remove_tag(tag_index);
            each_data((data) => data.string_groups.remove_tag(tag_index, group_index));
        }
        /// <summary>
        /// Searches only the flat string_tags list, not the groups.
        /// </summary>
        public bool has_string_tag(string tag) {
            for (int i = 0; i < string_tags.Count; i++) {
                if (string_tags[i] == tag)
                    return true;
            }
            return false;
        }
        public bool has_string_tag(string tag, int group_index) {
            return groups[group_index].has_tag(tag);
        }
        public List<TagGroup> get_groups() { return groups; }
        public bool has_group(string group_name) {
            return get_group_index(group_name) >= 0;
        }
        public int get_group_index(string group_name) {
            for (int i = 0; i < groups.Count; i++) {
                if (groups[i].name == group_name)
                    return i;
            }
            return -1;
        }
        public void set_tag(string tag, int group_index, int tag_index) {
            // A bad index throws here in the master list, whereas each Data's set_tag only logs.
            groups[group_index].tags[tag_index] = tag;
            each_data((data) => data.string_groups.set_tag(group_index, tag_index, tag));
        }
        void each_data(Action<Data> action) {
            foreach (var item in localization_data) {
                action.Invoke(item);
            }
        }
        public void add_language(Data language) {
            // The language is added to the list before it is filled with every group and tag at
            // the default value.
            localization_data.Add(language);
            for (int i = 0; i < groups.Count; i++) {
                // The indices line up only if the language starts with no string groups.
                language.string_groups.add_group(groups[i].name,i);
                for (int j = 0; j < groups[i].tags.Count; j++) {
                    language.string_groups.add_value(i, groups[i].tags[j], default_string_value);
                }
            }
        }
        public void remove_language(Data language) {
            localization_data.Remove(language);
        }
        public List<Data> get_data() { return localization_data; }
        /// <summary>
        /// Moves the chosen language to position 0, so reimport_data's first-entry fallback agrees
        /// with the stored default. A language that is not in the list changes nothing.
        /// </summary>
        public void set_default_langugae(Data language) {
            for (int i = 0; i < localization_data.Count; i++) {
                if (localization_data[i] == language) {
                    default_language = localization_data[i];
                    localization_data.RemoveAt(i);
                    localization_data.Insert(0, default_language);
                    break;
                }
            }
        }
        public void move_strings() {
            // Makes sure group 0 exists before tags are appended to it.
            check_groups();
            Debug.Log("string tags count" + string_tags.Count);
            for (int i = 0; i < string_tags.Count; i++) {
                groups[0].add_tag(string_tags[i]);
                foreach (var item in localization_data) {
                    // Each language's get_strings() must have an entry at every index of
                    // string_tags. Running this twice appends the tags again, because add_tag does
                    // not check for duplicates.
                    item.string_groups.add_value(0,string_tags[i], item.get_strings()[i].value);
                }
            }
        }
        public bool is_default(Data language) {
            return default_language == language;
        }
    }
}
