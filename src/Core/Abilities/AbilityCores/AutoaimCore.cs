/*
 * Passive core that turns autoaim on while it is active. use() always returns false.
 */
using UnityEngine;

public class AutoaimCore : AbilityCore
{
    [System.NonSerialized]
    private bool activated;

    public override void init(Ability controller)
    {
        base.init(controller);
        activated = false;
    }

    public override bool use()
    {
        return false;
    }

    public override void activate()
    {
        base.activate();
        if (!activated)
        {
            GM.autoaim++;
            activated = true;
        }
    }

    public override void deactivate()
    {
        base.deactivate();
        if (activated)
        {
            activated = false;
            GM.autoaim--;
        }
    }

    public override void build_tip(GenericTooltip tip)
    {
        base.build_tip(tip);
        if (show_stats)
        {
            tip.space(0.2f);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
