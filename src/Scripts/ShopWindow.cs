/*
 * Shop window listing consumable models in a scroll list, list_row_size per row, together with the
 * player's emerald count. Showing it pauses the main layer and records whether it was already
 * paused, so hide unpauses only if show did the pausing. The emerald text updates on inventory
 * changes, only while the window is active and the count differs.
 */
using Stores;
using UnityEngine;

public class ShopWindow : Window
{
    #region Editor

    [SerializeField] ConsumableModel[] models;

    [SerializeField] TMPro.TMP_Text emeralds_field;

    [SerializeField] int list_row_size = 4;

    [SerializeField] ScrollList list;

    #endregion

    public int models_count { get { return models.Length; } }

    #region Private

    int last_emerald_count;

    bool was_paused;

    void Start()
    {
        GM.data.inventory.on_inventory_changed.add(update_emeralds);

        // The sentinel makes the first update that runs while the window is active always write
        // the text.
        last_emerald_count = int.MinValue;
        update_emeralds();
    }

    void OnDestroy()
    {
        GM.data.inventory.on_inventory_changed.remove(update_emeralds);

        // Hiding here restores the pause state if the window is destroyed while open.
        if(gameObject.activeSelf)
        {
            hide();
        }
    }

    #endregion

    public override void init()
    {
        base.init();

        gameObject.SetActive(false);

        update_list();
    }

    void update_list()
    {
        // Ceiling division: 10 models in rows of 4 gives 2 rows plus 1 for the remainder, so 3
        // rows.
        int count = models.Length / list_row_size;

        if(models.Length % list_row_size != 0)
        {
            ++count;
        }

        list.change_count(count, true);
    }

    void update_emeralds()
    {
        if(gameObject.activeSelf)
        {
            if(last_emerald_count != GM.data.inventory.emerald_count)
            {
                last_emerald_count = GM.data.inventory.emerald_count;

                emeralds_field.text = last_emerald_count.ToString();
            }
        }
    }

    public ConsumableModel get_model(int index)
    {
        return models[index];
    }

    public override void show()
    {
        base.show();

        // Recorded before pausing so hide can restore the earlier state.
        was_paused = Core.Layer.main.is_paused;

        Core.Layer.main.pause(true);

        update_emeralds();
    }

    public override void hide()
    {
        base.hide();

        if(!was_paused)
        {
            Core.Layer.main.pause(false);
        }
    }
}
