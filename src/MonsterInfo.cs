/*
 * Per-prefab metadata for a monster: an identifier, an icon, the Unit it describes, an optional
 * count_as redirect and view bounds. regiter_kill follows count_as entries until one has no
 * redirect and records the kill under that entry's identifier. OnValidate runs only while monster
 * is unset. It fills monster from the same object and fits a CustomBounds around all enabled child
 * SpriteRenderers, in local units.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MonsterInfo : MonoBehaviour
{
    [SerializeField] public int identifier;
    [SerializeField] private Sprite icon;
    [SerializeField] private Unit monster;
    [SerializeField] private MonsterInfo count_as;
    [SerializeField] private CustomBounds view_bounds;

    public bool overriden => count_as != null;

    public Bounds bounds => view_bounds.bounds;

    /// <summary>
    /// Returns null when the referenced Unit is not a Monster.
    /// </summary>
    public Monster mon => monster as Monster;
    public Sprite sprite => icon;

    public void regiter_kill()
    {
        if (overriden)
        {
            count_as.regiter_kill();
        }
        else
        {
            GM.data.monsters.register_kill(identifier);
        }
    }

    private void OnValidate()
    {
        if (monster == null)
        {
            monster = GetComponent<Unit>();
            if (view_bounds == null)
            {
                view_bounds = gameObject.AddComponent<CustomBounds>();
            }
            var renderers = GetComponentsInChildren<SpriteRenderer>();

            // The extremes start inverted, so the first enabled renderer overwrites all four
            // values.
            Vector2 min_p = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max_p = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].enabled)
                {
                    var bounds = renderers[i].bounds;
                    Vector2 b_min = bounds.min;
                    Vector2 b_max = bounds.max;
                    if (b_min.x < min_p.x)
                        min_p.x = b_min.x;
                    if (b_min.y < min_p.y)
                        min_p.y = b_min.y;

                    if (b_max.x > max_p.x)
                        max_p.x = b_max.x;
                    if (b_max.y > max_p.y)
                        max_p.y = b_max.y;
                }
            }

            Vector2 size = new Vector2(max_p.x - min_p.x, max_p.y - min_p.y);
            // Assigning the Vector3 to a Vector2 drops z.
            Vector2 center = new Vector3(min_p.x + size.x / 2, min_p.y + size.y / 2);
            // Dividing by lossyScale turns world sizes into local ones. A world size of (2, 1) on
            // an object scaled (2, 2) is stored as (1, 0.5).
            Vector2 divider = transform.lossyScale;
            view_bounds.size = size / divider;
            view_bounds.offset = (center - (Vector2) transform.position) / divider;
        }
    }
}
