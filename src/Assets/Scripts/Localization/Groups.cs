/*
 * Abstract editing interface for index-addressed groups of tagged values of type T. It covers
 * adding, renaming and removing groups and adding, changing and retagging values. Argument order
 * differs: set_tag takes the group index first, remove_tag last.
 */
namespace Localization {
    [System.Serializable]
    public abstract class Groups<T> {
        public abstract void add_group(string group_name, int index);
        public abstract void rename_group(string group_name, int index);
        public abstract void remove_group(int index);
        public abstract void change_value(T value, int index, int group_index);
        public abstract void add_value(int group_index, string tag, T value);
        public abstract void set_tag(int group_index, int tag_index, string tag);
        public abstract void remove_tag(int tag_index, int group_index);
    }
}
