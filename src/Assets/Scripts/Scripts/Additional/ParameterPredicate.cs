/*
 * An abstract ScriptableObject condition on saved progress; each subclass supplies check, a tag
 * and a localized description format.
 */
using System.Text;
using UnityEngine;

public abstract class ParameterPredicate : ScriptableObject
{
    const string group_name = "predicates";
    protected LocalizedString description;

    public abstract bool check();

    public abstract string get_tag();

    public abstract void append_description(StringBuilder string_builder);

    private void OnEnable()
    {
        // The tag doubles as the key inside the predicates group, so each subclass's tag selects
        // its own description text.
        description = new LocalizedString(group_name, get_tag());
    }
}
