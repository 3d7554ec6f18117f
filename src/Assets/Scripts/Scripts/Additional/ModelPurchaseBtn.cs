/*
 * A shop button that sells one skill or consumable for rubies and emeralds, gated by a glory
 * threshold and a list of achievements. Awake wires the touch controls to select (show the
 * tooltip), diselect (hide it) and click (buy). Start builds the tooltip text once and shows
 * either the purchased state or the prices. Purchase status comes from the saved skills and
 * inventory. A purchase spends currency, grants the model and saves. Subclasses override
 * update_view, can_purchase, click and show_tip.
 */
using System.Text;
using TMPro;
using UnityEngine;

public class ModelPurchaseBtn : MonoBehaviour
{
    [SerializeField] TouchControls controls;
    [SerializeField] protected UIBounds bounds;
    [SerializeField] protected BoundedIcon border;
    [SerializeField] protected BoundedIcon icon;
    [SerializeField] protected BoundedIcon ruby_icon;
    [SerializeField] protected BoundedIcon emerald_icon;
    [SerializeField] protected TMP_Text ruby_field;
    [SerializeField] protected TMP_Text emerald_field;
    [SerializeField] protected TMP_Text obtained_text;
    [SerializeField] protected ItemModel model;
    [SerializeField] protected int glory = 0;
    [SerializeField] protected int ruby_cost = 0;
    [SerializeField] protected int emerald_cost = 0; 
    [SerializeField] protected AchievmentModel[] required_achievements = null; 
      
    protected string description;
    /// <summary>
    /// Puts the localized glory label first and the shortened number second.
    /// </summary>
    protected string glory_template = "{0} {1}";
    

    void Awake()
    {
        // Registered in Awake so that the handlers are in place before any input reaches the
        // button.
        controls.on_select.add(select);
        controls.on_diselect.add(diselect);
        controls.on_click.add(click);
    }

    void OnDisable()
    {
        // Hides the shared tooltip so that it does not stay on screen after the button goes away.
        UI.tip.hide();
    }

    protected virtual void Start()
    {    

        StringBuilder string_builder = new StringBuilder();

        string_builder.AppendFormat(glory_template, LocalController.get_string("info", "i_glory"), Numbers.write_number(glory));
        string_builder.Append("\n");

        // Each required achievement goes on its own line under a localized heading; an empty array
        // leaves only the glory line.
        if(required_achievements.Length > 0)
        {
            string_builder.Append("\n");

            string_builder.Append(LocalController.get_string("info", "required_achevments"));

            string_builder.Append("\n");

            for (int i = 0; i < required_achievements.Length; i++)
            {
                string_builder.Append(required_achievements[i].get_local_name());
                string_builder.Append("\n");
            }
        }


        description = string_builder.ToString();


        if (is_purchased())
        {
            set_purchased_state(true);
        }
        else
        {
            update_view();
        }
    }

    /// <summary>
    /// Refreshes icons and price texts in the editor whenever inspector values change and a model
    /// is assigned.
    /// </summary>
    void OnValidate()
    {
        if(model != null)
        {
            update_view();
        }
    }

    protected virtual void update_view()
    {
        border.set_icon(model.get_border());
        icon.set_icon(model.get_icon(), model.get_border_padding());
        ruby_field.text = Numbers.write_number(ruby_cost);
        emerald_field.text = Numbers.write_number(emerald_cost);
    }

    protected void set_purchased_state(bool purchased = true)
    {
        // true shows the obtained label and hides both currency icons and amounts; false does the
        // reverse.
        obtained_text.gameObject.SetActive(purchased);
        ruby_icon.gameObject.SetActive(!purchased);
        emerald_icon.gameObject.SetActive(!purchased);
        ruby_field.gameObject.SetActive(!purchased);
        emerald_field.gameObject.SetActive(!purchased);
    }

    bool is_purchased()
    {
        // Only skills and consumables can count as purchased; for any other model type this
        // returns false.
        return (model is SkillModel && GM.data.skills.is_unlocked(model as SkillModel))
                || (model is ConsumableModel && GM.data.inventory.has(model.tid));
    }

    protected virtual bool can_purchase()
    {
        if (is_purchased())
        {
            return false;
        }

        // Glory is a threshold and is never spent; click deducts only rubies and emeralds.
        if (GM.data.inventory.rubies_cuont < ruby_cost ||
           GM.data.inventory.emerald_count < emerald_cost ||
           GM.data.achievements.glory < glory)
        {
            return false;
        }

        for (int i = 0; i < required_achievements.Length; i++)
        {
            if (!GM.data.achievements.has(required_achievements[i].tid))
            {
                return false;
            }
        }

        return true;
    }

    public virtual void click()
    {
        if (!can_purchase())
        {
            return;
        }

        // Zero costs are skipped, so no spend call is made for a currency the item does not use.
        if (ruby_cost > 0)
        {
            GM.data.inventory.spend_rubies(ruby_cost);
        }

        if (emerald_cost > 0)
        {
            GM.data.inventory.spend_emeralds(emerald_cost);
        }

        // The model's type decides the reward: a skill is unlocked, and a consumable adds one to
        // the inventory.
        if(model is SkillModel)
        {
            GM.data.skills.unlock_skill(model as SkillModel);
        }
        else if(model is ConsumableModel)
        {
            GM.data.inventory.add(model as ConsumableModel, 1);
        }

        set_purchased_state(true);

        // Saves after the inventory and skills change, so the purchase persists.
        GM.session.save();
    }

    protected virtual void show_tip()
    {
        var tip = UI.tip;
        tip.start_building(5);
        tip.add_header(model.get_local_name(), GM.parameters.achievment_color);
        tip.space(0.2f);
        tip.add_text(model.get_description(), Color.white);
        tip.space(0.2f);
        tip.add_text(description, Color.white);
        tip.space(0.1f);
        tip.show_tip(bounds.bounds, new Vector2(0, 1), new Vector2(0, 0));
    }

    void select()
    {
        show_tip();
    }


    void diselect()
    {
        UI.tip.hide();
    }
}
