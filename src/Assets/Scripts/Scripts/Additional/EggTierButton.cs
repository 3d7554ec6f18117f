/*
 * A purchase button that raises a pet's bond by one tier, with every cost scaled by the tier being
 * bought. update_view sets bond to the pet's current bond plus one and multiplies the base ruby,
 * emerald and glory values by it. It also writes the description with the one achievement required
 * for that tier. can_purchase and click use those totals, so update_view must run before them. A
 * purchase raises the bond, refreshes the view and tip, and saves the session.
 */
using System.Text;
using UnityEngine;

public class EggTierButton : ModelPurchaseBtn
{
    [SerializeField] LocalizedString bond_str;
    [SerializeField] LocalizedString bond_info;
    [SerializeField] LocalizedString bond_tip;
    [SerializeField] LocalizedString bond_tip_touch;

    private LocalizedString local_tip;

    /// <summary>
    /// The model cast to PetEgg; this is null if model is another type.
    /// </summary>
    PetEgg egg { get { return model as PetEgg;  } }

    int total_rubies = 0;
    int total_emeralds = 0;
    int total_glory = 0;
    int bond = 0;

    protected override void Start()
    {
        // Replaces the base Start completely, so the base description listing all achievements is
        // never built here, and only update_view fills description.
        local_tip = bond_tip_touch;
        update_view();
    }

    protected override void update_view()
    {
        // Without game data, such as in the editor, the tier stays 1 and the base prices are
        // shown.
        this.bond = 1;
        if (GM.data != null)
        {
            // A pet at bond 2 with ruby_cost 100 gives bond 3 and total_rubies 300.
            this.bond = GM.data.pets.get_pet(egg.pet_id).bond + 1;

            var pets = GM.data.pets;         

            // The button hides itself unless the egg is in the inventory and its pet is unlocked.
            if (!GM.data.inventory.has(egg.tid) || !pets.is_unlocked(egg.pet_id))
            {
                gameObject.SetActive(false);
                return;
            }


            if (pets.get_pet(egg.pet_id).bond >= Pet.max_bond)
            {
                set_purchased_state(true);
                return;
            }
        }

        
        set_purchased_state(false);

        total_rubies = ruby_cost * bond;
        total_emeralds = emerald_cost * bond;
        total_glory = glory * bond;

        border.set_icon(model.get_border());
        icon.set_icon(model.get_icon(), model.get_border_padding());
        ruby_field.text = Numbers.write_number(total_rubies);
        emerald_field.text = Numbers.write_number(total_emeralds);

        if (GM.data != null)
        {
            StringBuilder string_builder = new StringBuilder();
            string_builder.AppendFormat(glory_template, LocalController.get_string("info", "i_glory"), Numbers.write_number(total_glory));
            string_builder.Append("\n");

            if (required_achievements.Length > 0)
            {
                string_builder.Append(LocalController.get_string("info", "required_achevments"));
                
                string_builder.Append("\n");

                // Only the achievement at index bond - 1 is listed, the one that gates this tier.
                if (bond - 1 < required_achievements.Length)
                {
                    string_builder.Append(required_achievements[bond - 1].get_local_name());
                    string_builder.Append("\n");
                }
                
            }
            description = string_builder.ToString();
        }
    }

    protected override bool can_purchase()
    {
        if (GM.data.pets.get_pet(egg.pet_id).bond >= Pet.max_bond)
        {
            return false;
        }

        // Glory is only compared with total_glory; click never spends it.
        if (GM.data.inventory.rubies_cuont < total_rubies ||
           GM.data.inventory.emerald_count < total_emeralds ||
           GM.data.achievements.glory < total_glory)
        {
            return false;
        }

        // A tier needs the achievement at index bond - 1; when the array has no entry for that
        // tier, the method returns false.
        if(bond - 1 < required_achievements.Length)
        {
            return GM.data.achievements.has(required_achievements[bond - 1].tid);
        }

        return false;
    }

    public override void click()
    {
        if(!can_purchase())
        {
            return;
        }

        if (ruby_cost > 0)
        {
            GM.data.inventory.spend_rubies(total_rubies);
        }

        if (emerald_cost > 0)
        {
            GM.data.inventory.spend_emeralds(total_emeralds);
        }

        // The bond rises only after both currencies are spent, and update_view then recomputes the
        // totals for the next tier before the tip shows them.
        GM.data.pets.get_pet(egg.pet_id).bond++;

        update_view();
        show_tip();

        GM.session.save();
    }

    protected override void show_tip()
    {
        var tip = UI.tip;
        tip.start_building(5);
        tip.add_header(model.get_local_name(), GM.parameters.achievment_color);
        tip.space(0.2f);
        tip.add_text(model.get_description(), Color.white);
        tip.space(0.1f);
        // At this point bond already holds the tier now on offer, not the pet's stored bond.
        tip.add_text(string.Format(bond_str.value, bond), Color.white);
        tip.add_text(bond_info.value, Color.white);

        tip.space(0.1f);
        tip.add_text(description, Color.white);
        tip.space(0.05f);
        // local_tip is set once, in Start, to the touch variant.
        tip.add_tip(local_tip.value);
        tip.space(0.1f);

        tip.show_tip(bounds.bounds, new Vector2(0, 1), new Vector2(0, 0));
    }

}
