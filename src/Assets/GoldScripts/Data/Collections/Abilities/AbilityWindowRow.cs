/*
 * Fills one row of the ability list. Row index times icon count gives the first ability index, so
 * with 5 icons row 2 shows abilities 10 to 14.
 */
using UnityEngine;

public class AbilityWindowRow : ScrollListRow
{
    [SerializeField] private AbilitySelectWindow window;
    [SerializeField] private AbilitySelectButton[] icons;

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
                var model = window.get_available_ability(idx);
                // Past the end of the list, get_available_ability returns null and the icon's
                // renderer is turned off, leaving gaps in the last row.
                if (model != null)
                {
                    icons[i].show_ability(model.model.tid);
                    if (!icons[i].gameObject.activeSelf)
                    {
                        icons[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    icons[i].toggle_renderer(false);
                }
            }
        }
    }
}
