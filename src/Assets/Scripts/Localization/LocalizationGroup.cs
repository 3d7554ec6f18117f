/*
 * Abstract base for a serializable, named list of tag and value pairs of type T. The name is
 * stored here; subclasses own the storage and address entries by position. Valid positions run
 * from 0 to count minus 1.
 */
using UnityEngine;

namespace Localization {
    [System.Serializable]
    public abstract class LocalizationGroup<T> {
        [SerializeField]
        protected string name;
        public LocalizationGroup() {
            name = string.Empty;
        }
        public LocalizationGroup(string _name) {
            name = _name;
        }
        public void change_name(string new_name) {
            name = new_name;
        }
        public string get_name() {
            return name;
        }
        /// <summary>
        /// Upper bound for every index-taking member below.
        /// </summary>
        public abstract int count { get; }
        public abstract void add_value(string tag, T value);
        public abstract void add_value_at(int index, string tag, T value);
        public abstract T get_value(int index);
        public abstract string get_tag(int index);
        public abstract void change_tag(int index, string tag);
        public abstract void change_value(int index, T value);
        public abstract void remove_value(int tag_index);
        /// <summary>
        /// Returns the value at the index inside a Warper holder.
        /// </summary>
        public abstract Warper<T> get_warper(int index);
    }
}
