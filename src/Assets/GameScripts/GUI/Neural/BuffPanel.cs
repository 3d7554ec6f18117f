/*
 * Keeps one BuffIcon for each active buff in a grid. It reacts to the buff activated and disabled
 * events and recycles removed icons through a stack instead of destroying them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffPanel : GUIElement
{
    [SerializeField] BuffIcon icon_prefab;
    [SerializeField] UIGrid grid;

    List<BuffIcon> icons;
    Stack<BuffIcon> pool;

    public override void init()
    {
        base.init();
        GM.data.buffs.on_activated.add(on_buff_added);
        GM.data.buffs.on_disabled.add(on_buff_removed);
        icons = new List<BuffIcon>();
        pool = new Stack<BuffIcon>();

        // Buffs that are already active at init raise no event, so each model index is checked
        // here and shown once.
        for (int i = 0; i < GM.models.buffs.count; i++)
        {
            if (GM.data.buffs.has(i))
            {
                on_buff_added(GM.data.buffs.get_item(i));
            }
        }
    }

    void on_buff_added(Buff buff)
    {
        BuffIcon icon = get_icon();
        icon.gameObject.SetActive(true);
        icon.show_buff(buff);
        icons.Add(icon);
        grid.rebuild();
    }

    void on_buff_removed(Buff buff)
    {
        // Matches by reference and removes only the first icon for that buff.
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i].buff == buff)
            {
                BuffIcon icon = icons[i];
                icon.gameObject.SetActive(false);
                icons.RemoveAt(i);
                // Pooled icons stay inactive under the grid until get_icon hands them out again.
                pool.Push(icon);
                break;
            }
        }
        grid.rebuild();
    }

    BuffIcon get_icon()
    {
        if (pool.Count == 0)
        {
            // New icons are created as children of the grid, so rebuild lays them out with the
            // rest.
            return Instantiate(icon_prefab, grid.transform);
        }
        return pool.Pop();
    }

    private void OnDestroy()
    {
        // Guards against unsubscribing when GM.data is already gone at teardown.
        if (GM.data != null)
        {
            GM.data.buffs.on_activated.remove(on_buff_added);
            GM.data.buffs.on_disabled.remove(on_buff_removed);
        }
    }
}
