/*
 * Named list of tag and clip pairs kept in insertion order and addressed by position. change_value
 * and change_tag log and skip on a bad index. The getters, add_value_at and remove_value use the
 * list directly and throw on a bad index. add_value does not check for duplicate tags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggeAudioClipGroup : LocalizationGroup<AudioClip> {
        [SerializeField]
        List<TaggedAudioClip> values;
        public TaggeAudioClipGroup() : base() {
            values = new List<TaggedAudioClip>();
        }
        public TaggeAudioClipGroup(string name) : base(name) {
            values = new List<TaggedAudioClip>();
        }
        public override int count {
            get { return values.Count; }
        }
        public override void add_value(string tag, AudioClip value) {
            values.Add(new TaggedAudioClip(tag, value));
        }
        public override void add_value_at(int index, string tag, AudioClip value) {
            // Accepts an index from 0 to count; anything else throws.
            values.Insert(index, new TaggedAudioClip(tag, value));
        }
        public override AudioClip get_value(int index) {
            return values[index].value;
        }
        public override string get_tag(int index) {
            return values[index].tag;
        }
        public override void change_value(int index, AudioClip value) {
            if (index >= 0 && index < values.Count)
                values[index].value = value;
            else
                Debug.LogError("index out of range in string group " + name);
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
        public override Warper<AudioClip> get_warper(int index) {
            // A new Warper is made on each call, so setting its value does not change the stored
            // clip.
            return new Warper<AudioClip>(values[index].value);
        }
    }
}
