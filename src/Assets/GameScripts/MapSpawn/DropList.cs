/*
 * Weighted random drop table stored as an asset, with an allowed level range. sort orders entries
 * by weight and stores each entry's cumulative ratio. A roll picks the first entry whose ratio
 * reaches a uniform random value, then passes the level on to that entry's IDrop. Entries may be
 * GameObjects with an IDrop component or assets that implement IDrop themselves, such as other
 * drop lists.
 */
using UnityEngine;

[CreateAssetMenu()]
public class DropList : ScriptableObject, IDrop
{
    [SerializeField] Drop[] items;
    /// <summary>
    /// The default range accepts every non-negative level.
    /// </summary>
    [SerializeField] Vector2Int levels = new Vector2Int(0, int.MaxValue);
    private void OnEnable()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // i_drop is an interface field, which Unity does not serialize, so it is rebuilt here
            // each time the asset loads.
            items[i].init();
        }
    }

    [ContextMenu("sort")]
    private void sort()
    {
        float total = 0;
        for (int i = 0; i < items.Length; i++)
        {
            total += items[i].weight;
        }
        for (int i = 0; i < items.Length; i++)
        {
            for (int i2 = i + 1; i2 < items.Length; i2++)
            {
                // Swaps entries into ascending weight order.
                if (items[i2].weight < items[i].weight)
                {
                    Drop temp = items[i];
                    items[i] = items[i2];
                    items[i2] = temp;
                }
            }
        }
        float ratio_acum = 0;

        for (int i = 0; i < items.Length; i++)
        {
            ratio_acum += items[i].weight;
            // Weights 1 and 3 give a total of 4, ratios 0.25 and 1, and chances 0.25 and 0.75.
            items[i].ratio = ratio_acum / total;
            if (i == 0)
                items[i].chance = items[i].ratio;
            else
                items[i].chance = items[i].ratio - items[i - 1].ratio;
        }
    }

    public DropableItem roll_item(int level)
    {
        if (level < levels.x || level > levels.y)
            return null;
        float roll = UnityEngine.Random.value;
        for (int i = 0; i < items.Length; i++)
        {
            // A roll of 0.6 against ratios 0.25 and 1 picks the second entry.
            if (roll <= items[i].ratio)
            {
                return items[i].get_drop(level);
            }
        }
        // Returns null when no ratio reaches the roll, as with an empty list.
        return null;
    }

    public T get_typed<T>(int level) where T : Object
    {
        if (level < levels.x || level > levels.y)
        {
            return null;
        }

        float roll = Random.value;
        for (int i = 0; i < items.Length; i++)
        {
            if (roll <= items[i].ratio)
            {
                return items[i].get_typed<T>(level);
            }
        }
        return null;
    }

    public DropableItem get_dropable_item(int level)
    {
        return roll_item(level);
    }

    [System.Serializable]
    public class Drop
    {
        public Object obj;
        public float weight;
        [ReadOnly] public float ratio;
        [ReadOnly] public float chance;
        public IDrop i_drop;

        public void init()
        {
            if (obj == null)
            {
                i_drop = null;
            }
            else if (obj is GameObject)
            {
                // A GameObject without an IDrop component yields null and drops nothing.
                i_drop = (obj as GameObject).GetComponent<IDrop>();
            }
            else
            {
                i_drop = obj as IDrop;
            }
        }

        public DropableItem get_drop(int level)
        {
            return i_drop == null ? null : i_drop.get_dropable_item(level);
        }

        public T get_typed<T>(int level) where T : Object
        {
            return i_drop == null ? null : i_drop.get_typed<T>(level);
        }
    }
}
