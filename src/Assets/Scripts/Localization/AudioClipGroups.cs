/*
 * Keeps a list of audio clip groups and applies group and tag edits to it by position. Each group
 * is a named list of tagged clips. A group can be inserted at any index up to the current count,
 * so positions can track a parallel list; an index past the end only logs an error. Tag edits go
 * through valid_index, which logs and skips on a bad index. Rename, change_value and add_value
 * index the list directly and throw on a bad group index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    [Serializable]
    public class AudioClipGroups : Groups<AudioClip> {
        public List<TaggeAudioClipGroup> groups;
        public AudioClipGroups() {
            groups = new List<TaggeAudioClipGroup>();
        }
        /// <summary>
        /// Example with 3 groups: index 1 inserts before the old second group, index 3 appends, and
        /// index 4 or -1 only logs.
        /// </summary>
        public override void add_group(String group_name, int index) {
            if (index >= 0 && index < groups.Count)
                groups.Insert(index, new TaggeAudioClipGroup(group_name));
            else if (index == groups.Count)
                groups.Add(new TaggeAudioClipGroup(group_name));
            else
                Debug.LogError("Language sting group is not synced");
        }
        public override void rename_group(String group_name, int index) {
            groups[index].change_name(group_name);
        }
        /// <summary>
        /// An out-of-range index is ignored without a log, unlike add_group.
        /// </summary>
        public override void remove_group(int index) {
            if (index >= 0 && index < groups.Count) {
                groups.RemoveAt(index);
            }
        }
        public override void change_value(AudioClip value, int index, int group_index) {
            groups[group_index].change_value(index, value);
        }
        public override void add_value(int group_index, string tag, AudioClip value) {
            groups[group_index].add_value(tag, value);
        }
        public override void set_tag(int group_index, int tag_index, string tag) {
            if (valid_index(tag_index, group_index))
                groups[group_index].change_tag(tag_index, tag);
        }
        public override void remove_tag(int tag_index, int group_index) {
            if (valid_index(tag_index, group_index)) {
                groups[group_index].remove_value(tag_index);
            }
        }
        /// <summary>
        /// The group bounds are checked first, because the tag count is read from that group.
        /// </summary>
        bool valid_index(int tag_index, int group_index) {
            if (group_index < 0 || group_index >= groups.Count) {
                Debug.LogError("string group index out of range");
                return false;
            }
            if (tag_index < 0 || tag_index >= groups[group_index].count) {
                Debug.LogError("tag index out of range");
                return false;
            }
            return true;
        }
    }
}
