/*
 * Tooltip for one potential. init wires each ParameterTextOutput to a getter and a formatter, and
 * the getters read the potential passed to show_potential, so it must be set before the outputs
 * read values. OnEnable hides the tooltip if none has been given yet.
 */
using UnityEngine;
using TMPro;

public class PotentialTooltip : Tooltip
{
    [SerializeField] private TMP_Text label;
    [SerializeField] private TMP_Text tip;
    [SerializeField] private ParameterTextOutput level;    
    [SerializeField] private ParameterTextOutput damage;
    [SerializeField] private ParameterTextOutput portion;
    [SerializeField] private ParameterTextOutput order;
    [SerializeField] private ParameterTextOutput next_level;
    [SerializeField] private ParameterTextOutput next_damage;
    [SerializeField] private ParameterTextOutput cost;
    private Potential potential;

    public override void init()
    {
        base.init();
        label.color = GameParams.instance.mastery_color;
        level.set_callbacks(get_level, simple_number);
        damage.set_callbacks(get_damage, Numbers.write_number);
        portion.set_callbacks(get_damage_percent, show_percent);
        order.set_callbacks(get_order, simple_number);
        next_level.set_callbacks(get_next_level, simple_number);
        next_damage.set_callbacks(get_next_damage, Numbers.write_number);
        cost.set_callbacks(get_cost, Numbers.convert_cost);
        tip.text = get_tip_text();
    }

    private void OnEnable()
    {
        if (potential == null)
        {
            this.hide();
        }
    }

    public void show_potential(Potential potential)
    {
        // Stored before show so the outputs read the new potential.
        this.potential = potential;
        this.show();
        label.text = potential.model.get_local_name();
    }

    public double get_order()
    {
        // Converted to a 1-based position for display.
        return potential.get_index() + 1;
    }

    private string simple_number(double value)
    {
        return value.ToString("F0");
    }

    private string show_percent(double value)
    {
        // P2 shows a fraction as a percentage with two decimals, so 0.1234 shows as about 12.34 %;
        // the exact layout depends on the current culture.
        return value.ToString("P2");
    }

    private double get_level()
    {
        return potential.get_level();
    }

    private double get_next_level()
    {
        int ready_count = potential.get_buy_count();
        // The level after buying: level 4 with a buy count of 3 gives 7, and a buy count of 0
        // still shows the next level, 5.
        return potential.get_level() + Mathf.Max(1, ready_count);
    }

    private double get_damage()
    {
        return potential.get_damage();
    }

    private double get_next_damage()
    {
        int ready_count = potential.get_buy_count();
        return potential.get_damage(potential.get_level() + Mathf.Max(1, ready_count));
    }

    private double get_damage_percent()
    {
        // The potential's share of total mastery damage, or 0 when the total is 0 instead of
        // dividing by it.
        if (GM.data.masteries.mastery_damage_sum != 0)
        {
            return potential.get_damage() / GM.data.masteries.mastery_damage_sum;
        }

        return 0;
    }

    private double get_cost()
    {
        return potential.get_cost();
    }

    private string get_tip_text()
    {
        return LocalController.get_string("default", "level_up_m");
    }
}
