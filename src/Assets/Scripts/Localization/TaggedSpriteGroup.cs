/*
 * Named list of tag and sprite pairs kept in insertion order and addressed by position.
 * change_value and change_tag log and skip on a bad index. get_value, get_tag, add_value_at and
 * remove_value throw on a bad index. add_value appends even if the tag already exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public class TaggedSpriteGroup : LocalizationGroup<Sprite> {
        [SerializeField]
        List<TaggedSprite> values;
        public TaggedSpriteGroup() : base() {
            values = new List<TaggedSprite>();
        }
        public TaggedSpriteGroup(string name) : base(name) {
            values = new List<TaggedSprite>();
        }
        public override int count {
            get { return values.Count; }
        }
        public override void add_value(string tag, Sprite value) {
            values.Add(new TaggedSprite(tag, value));
        }
        public override void add_value_at(int index, string tag, Sprite value) {
            // Accepts an index from 0 to count; any other index throws.
            values.Insert(index, new TaggedSprite(tag, value));
        }
        public override Sprite get_value(int index) {
            return values[index].value;
        }
        public override string get_tag(int index) {
            return values[index].tag;
        }
        public override void change_value(int index, Sprite value) {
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
        public override Warper<Sprite> get_warper(int index) {
            // A new Warper is made on each call, so later changes to its value do not reach the
            // list.
            return new Warper<Sprite>(values[index].value);
        }
    }
}
