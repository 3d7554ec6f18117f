using UnityEngine;

public interface IInventoryItem
{
    ItemModel get_model();
    InventoryWindow.ShowMode get_mode();
    void show_tip(GenericTooltip tip, Bounds bounds, Vector2 tip_pivot, Vector2 tip_origin);
}
