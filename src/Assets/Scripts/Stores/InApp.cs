using System;
using System.Collections.Generic;

public interface InApp
{
    void buy_item(string item_identifier, Action success_callback, Action failure_callback);
    void use_inventory_items(List<InAppItem> items);
    string get_local_prize(string item_id);
}

namespace Stores
{
}
