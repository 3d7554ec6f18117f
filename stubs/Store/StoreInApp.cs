// Stand-in for the Kongregate store (billing): every purchase fails and nothing is owned, unless a test marks an item paid.
using System;
using System.Collections.Generic;

public class StoreInApp : InApp
{
    readonly HashSet<string> paid = new HashSet<string>();
    readonly FakeInApp delivery = new FakeInApp();

    public void mark_paid(string item_identifier)
    {
        paid.Add(item_identifier);
    }

    public void buy_item(string item_identifier, Action success_callback, Action failure_callback)
    {
        if (paid.Remove(item_identifier))
        {
            delivery.buy_item(item_identifier, success_callback, failure_callback);
        }
        else
        {
            failure_callback();
        }
    }

    public void use_inventory_items(List<InAppItem> items)
    {
        delivery.use_inventory_items(items);
    }

    public string get_local_prize(string item_id)
    {
        return null;
    }
}
