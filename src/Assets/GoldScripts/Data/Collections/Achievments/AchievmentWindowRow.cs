/*
 * Fills one row of the achievement list from the window's filtered models. Row index times icon
 * count is the first model index, and icons past the end of models have their renderers turned
 * off.
 */
using UnityEngine;

public class AchievmentWindowRow : ScrollListRow
{
    [SerializeField] private AchievmentIcon[] icons;
    [SerializeField] private AchievmentsWindow window;

    public override void set_index(int index)
    {
        base.set_index(index);
        if (Application.isPlaying && index >= 0)
        {
            int offset = index * icons.Length;

            for (int i = 0, idx = i + offset;
                 i < icons.Length;
                 i++, idx = i + offset)
            {
                if (idx < window.models.Count)
                {
                    icons[i].set_index(window.models[idx].tid);
                    icons[i].toggle_renderer(true);
                }
                else
                {
                    icons[i].toggle_renderer(false);
                }
            }
        }
    }

    /// <summary>
    /// Editor context-menu helper that fills icons from this row's children in hierarchy order.
    /// </summary>
    [ContextMenu("collect")]
    private void collect()
    {
        icons = GetComponentsInChildren<AchievmentIcon>();
    }
}
