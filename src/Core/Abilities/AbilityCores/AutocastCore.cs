/*
 * Passive core that turns autocast on while it is active and sets the shared extra time on
 * reassemble.
 */
using UnityEngine;

public class AutocastCore : AbilityCore
{
    /// <summary>
    /// Makes sure this core adds at most one to GM.autocast, however often activate and deactivate
    /// are called.
    /// </summary>
    [System.NonSerialized]
    private bool activated;

    [SerializeField]
    private float default_extra_time;

    public override void init(Ability controller)
    {
        base.init(controller);
        activated = false;
    }

    /// <summary>
    /// Overwrites GM.autocast_extra_time with this core's default, so the core reassembled last
    /// sets the value.
    /// </summary>
    public override void reassemble()
    {
        base.reassemble();
        GM.autocast_extra_time = default_extra_time;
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
            GM.autocast++;
            activated = true;
        }
    }

    public override void deactivate()
    {
        base.deactivate();
        if (activated)
        {
            activated = false;
            GM.autocast--;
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
