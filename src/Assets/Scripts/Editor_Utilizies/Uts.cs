/*
 * Lazy lookups for a component reference. Each fills the ref only when it is null, either from the
 * GameObject itself or from the parent and its children, including inactive ones.
 */
using UnityEngine;

public static class Uts
{
    public static void ensure_component<T>(ref T c, GameObject go) where T : Component
    {
        if (c == null)
        {
            c = go.GetComponent<T>();
        }
    }

    public static void ensure_child<T>(ref T c, Transform parent) where T : Component
    {
        if (c == null)
        {
            c = parent.GetComponentInChildren<T>(true);
        }
    }
}
