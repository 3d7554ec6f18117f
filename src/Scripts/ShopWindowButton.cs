/*
 * One shop slot: shows a model's icon and price, turns greyscale when can_get is false, and buys
 * on click. Premium models go through Services.in_app with its local price. The others spend
 * emeralds and then add one item. Hover shows the model's tip, and ShopItemRow assigns or clears
 * the model.
 */
using Stores;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopWindowButton : MonoBehaviour
{
    #region Editor

    [SerializeField] TouchControls controls;

    [SerializeField] BoundedIcon icon;
    [SerializeField] GameObject back;
    [SerializeField] ShopCost cost;

    [SerializeField] Sprite premium_icon;
    [SerializeField] Sprite emerald_icon;

    [SerializeField] ConsumableModel model;
    [SerializeField] HoverTween hover;

    #endregion

    void Start()
    {
        controls.on_select.add(select);
        controls.on_diselect.add(diselect);

        controls.on_click.add(purchase);

        // A slot with no model at Start hides itself.
        if(model != null)
        {
            setup();
            update_availability();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void set_model(ConsumableModel item_model)
    {
        model = item_model;
        setup();
        update_availability();
    }

    public void clear()
    {
        // The slot stays active, but its back and cost are hidden, so clicks and tips do nothing.
        model = null;

        back.SetActive(false);

        cost.gameObject.SetActive(false);
    }

    public void purchase()
    {
        if(model == null) return;

        if(!model.can_get()) return;

        if(model.premiom)
        {
            // The outcome arrives through the callbacks; the failure callback does nothing.
            Services.in_app.buy_item(model.get_inapp_id(), on_item_purchased, on_purchase_fail);
        }
        else
        {
            // Without enough emeralds the click has no effect.
            if(GM.data.inventory.emerald_count >= model.get_cost())
            {
                GM.data.inventory.spend_emeralds(model.get_cost());
                GM.add_item(model, 1);

                on_item_purchased();
            }
        }
    }

    #region Private

    void on_item_purchased()
    {
        // Re-checks can_get, so the slot may turn greyscale and hide its cost.
        update_availability();
    }

    void on_purchase_fail()
    {
        
    }

    void update_availability()
    {
        if(model == null) return;

        if(model.can_get())
        {
            icon.get_renderer().sharedMaterial = GM.parameters.sprite_material;

            cost.gameObject.SetActive(true);

            // Re-running setup refreshes the price text.
            setup();
        }
        else
        {
            icon.get_renderer().sharedMaterial = GM.parameters.greyscale;

            cost.gameObject.SetActive(false);
        }
    }

    void setup()
    {
        back.SetActive(true);
        icon.get_renderer().sprite = model.get_icon();
        
        if(model.premiom)
        {
            // The premium price is a formatted string from the in-app service, shown without an
            // icon.
            cost.show(Services.in_app.get_local_prize(model.get_inapp_id()));
        }
        else
        {
            show_item_cost();
        }
    }

    void show_item_cost()
    {
        cost.show(model.get_cost().ToString(), model.premiom ? premium_icon : emerald_icon);
    }

    void select()
    {
        if(model != null)
        {
            // The tip is anchored above the icon.
            model.show_tip(UI.tip, icon.bounds, new Vector2(0.5f, 0), new Vector2(0.5f, 1.1f));
        }
    }

    void diselect()
    {
        UI.tip.hide();
    }

    #endregion
}
