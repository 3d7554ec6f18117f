/*
 * Named list of tag and string pairs kept in insertion order and addressed by position.
 * LocalController reads it through count, get_tag and get_value, and LocalizationManager reads it
 * through get_warper. change_value and change_tag log on a bad index, while the getters and
 * remove_value throw. add_value does not check for duplicate tags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggedStringGroup : LocalizationGroup<string> {
        [SerializeField]
        List<TaggedString> values;
        public TaggedStringGroup() : base() {
            values = new List<TaggedString>();
        }
        public TaggedStringGroup(string name) : base(name) {
            values = new List<TaggedString>();
        }
        public override int count {
            get { return values.Count; }
        }
        public override void add_value(string tag, string value) {
            values.Add(new TaggedString(tag, value));
        }
        public override void add_value_at(int index, string tag, string value) {
            // Accepts an index from 0 to count; any other index throws.
            values.Insert(index, new TaggedString(tag, value));
        }
        public override string get_value(int index) {
            return values[index].value;
        }
        public override string get_tag(int index) {
            return values[index].tag;
        }
        public override void change_value(int index, string value) {
            if (index >= 0 && index < values.Count)
                values[index].value = value;
            else
                Debug.LogError("index out of range in string group "+name);
        }
        public override void change_tag(int index, string tag) {
            if (index >= 0 && index < values.Count)
                values[index].tag = tag;
            else
                Debug.LogError("index out of range in string group " + name);
        }
        public override void remove_value(int tag_index) {
            values.RemoveAt(tag_index);
        }
        public override Warper<string> get_warper(int index) {
            // A new Warper is made on each call, so the text table in LocalizationManager holds a
            // copy of the value, not the list entry.
            return new Warper<string>(values[index].value);
        }
    }
}
