/*
 * Base for abilities that place items from a pooled prefab, with a limit on how many can be out at
 * once. init registers on_placed and on_removed on the prefab, so placed follows the items as they
 * appear and go away. reassemble sets the limit from default_count plus one for each owned count
 * perk, and use only reports whether another item fits under that limit.
 */
using UnityEngine;

public abstract class PlaceableItemAbility<T> : AbilityCore where T : Placeable
{
    #region REFERENCES

    [SerializeField] protected T item_prefab;
    [SerializeField] protected int default_count;
    [SerializeField] protected SkillModel[] count_boosters;

    #endregion

    #region FIELDS

    protected int max_count;
    /// <summary>
    /// Changed only by the prefab callbacks and reset to 0 on deactivate.
    /// </summary>
    protected int placed;

    #endregion

    public override void init(Ability controller)
    {
        base.init(controller);
        max_count = default_count;
        placed = 0;
        item_prefab.setup_callbacks(on_placed, on_removed);
    }

    public override void reassemble()
    {
        // Recomputes only max_count, e.g. default_count 2 with one owned perk gives 3.
        max_count = default_count;
        for (int i = 0; i < count_boosters.Length; i++)
        {
            if (GM.data.skills.has(count_boosters[i].tid))
            {
                max_count++;
            }
        }
    }

    private void on_placed()
    {
        placed++;
    }

    private void on_removed()
    {
        placed--;
    }

    public override bool use()
    {
        // Reports room for another item; e.g. with max_count 3 and placed 3 it returns false.
        if (placed < max_count)
        {
            return true;
        }
        return false;
    }

    public override void deactivate()
    {
        base.deactivate();

        // The counter is reset before the pool is cleared.
        placed = 0;

        item_prefab.clear_pool();
    }
}
