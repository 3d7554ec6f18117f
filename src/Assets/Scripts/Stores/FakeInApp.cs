/*
 * Implements InApp with no store behind it: buy_item grants the item at once and calls only the
 * success callback. use_inventory_items resolves each identifier to a ConsumableModel that passes
 * check_kong_key. It then consumes the item immediately when autoconsume is set, or adds one to
 * the inventory, and saves the session when the list was non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class FakeInApp : InApp
{
    public FakeInApp()
    { }

    public void buy_item(string item_identifier, System.Action success_callback, System.Action failure_callback)
    {
        this.use_inventory_items(new List<InAppItem>() { new InAppItem(0, item_identifier) });
        if (success_callback != null)
        {
            success_callback();
        }
    }

    public void use_inventory_items(List<InAppItem> items)
    {
        if (items == null)
        {
            return;
        }

        for (int i = 0; i < items.Count; ++i)
        {
            var item = items[i];
            // Identifiers that map to no consumable, or that fail the key check, are skipped
            // silently.
            var model = GM.models.get_model(item.identifier) as ConsumableModel;
            if (model != null && model.check_kong_key(item.identifier))
            {
                if (model.autoconsume)
                {
                    model.on_cunsume();
                }
                else
                {
                    GM.data.inventory.add(model, 1);
                }
            }
        }

        if (items != null && items.Count > 0)
        {
            GM.session.save();
        }
    }

    public string get_local_prize(string item_id)
    {
        // Always returns null.
        return null;
    }
}
