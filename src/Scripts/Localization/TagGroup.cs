/*
 * Serializable group name with an ordered tag list, used as LocalizationManager's master record of
 * each group's tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TagGroup {
    public string name;
    public List<string> tags;
    public TagGroup() {
        name = string.Empty;
        tags = new List<string>();
    }
    public TagGroup(string _name) {
        name = _name;
        tags = new List<string>();
    }
    /// <summary>
    /// Returns the new tag's position, the last index.
    /// </summary>
    public int add_tag(string tag) {
        tags.Add(tag);
        return tags.Count - 1;
    }
    public bool has_tag(string tag) {
        // Linear scan with ordinal, case-sensitive string comparison.
        for (int i = 0; i < tags.Count; i++) {
            if (tags[i] == tag)
                return true;
        }
        return false;
    }
    public void remove_tag(int tag_index) {
        tags.RemoveAt(tag_index);
    }
}
