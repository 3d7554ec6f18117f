/*
 * Holds the player's per-level state of an ability: slot, use count, equip and active time,
 * autocast flag, and its cooldown and duration timers. Behaviour is delegated to an AbilityCore
 * taken from the model and initialised with this object as its controller. activate stores the
 * slot, reassembles the core from perks and then activates it, and deactivate clears the slot,
 * deactivates the core and turns autocast off. update_frame advances the timers every frame and
 * updates the core only for an active slot.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// User's view of ability on a certain level
/// </summary>
[Serializable]
public class Ability : Item<AbilityModel>
{
    private const string ability_shortcut = "ability_shortcut";
    private const string enable_autocast= "autocast_enable";
    private const string disable_autocast = "autocast_disable";
    private const string ability_drag = "ability_drag";

    #region REFERENCES

    /// <summary>
    /// Advanced in update_frame by the timeline delta and shared with the core, which starts, reads
    /// and shortens them.
    /// </summary>
    public ManualCooldown cooldown;
    public ManualCooldown duration;

    #endregion

    #region FIELDS

    /// <summary>
    /// −1 means not in any slot; is_active and slot read this field.
    /// </summary>
    [SerializeField] int active_slot;
    [SerializeField] int uses;
    [SerializeField] double equiptime;
    /// <summary>
    /// Total time spent while the duration timer is running.
    /// </summary>
    [SerializeField] double activetime;
    [SerializeField] bool autocast;

    #endregion

    #region CONSTRUBCTORS

    public Ability(AbilityModel model) : base(model)
    {
        // The core is built before the timers exist, so a core's init must not read cooldown or
        // duration.
        build_core();
        active_slot = -1;
        cooldown = new ManualCooldown();
        duration = new ManualCooldown();
    }

    #endregion

    #region EVENTS

    public static readonly EventDispatcher<Ability> on_ability_use = new EventDispatcher<Ability>(); // fires whenever player uses an ability
    #endregion

    #region TOOLTIP
    public static void show_tip(GenericTooltip tip, Ability item, Bounds bounds, Vector2 tip_pivot, Vector2 target_pivot, bool is_active = true)
    {
        tip.start_building(5f);
        tip.add_header(item.model.get_local_name(), GM.parameters.ability_color);
        tip.space(0.1f);
        tip.add_text(item.model.get_description(), Color.white, 2.5f,TextAlignmentOptions.Center);

        // Items that are not equipped are reassembled first, so the tooltip shows values for the
        // currently owned perks.
        if (!is_active)
        {
            item.reassemble();
        }
        item.core.build_tip(tip);

        if (is_active)
        {
            if (item.slot > -1 && item.is_usable)
            {
                tip.space(0.1f);
                // The slot index is zero-based, so slot 0 is shown as shortcut 1.
                tip.add_tip(string.Format(LocalController.get_string("default", ability_shortcut), item.slot + 1));

                if (GM.autocast_enabled) 
                {
                    tip.space(0.1f);
                    tip.add_tip(LocalController.get_string("default", item.automode() ? disable_autocast : enable_autocast));
                }
            }
        }
        else
        {
            tip.space(0.1f);
            tip.add_tip(LocalController.get_string("default", ability_drag));
        }

        tip.space(0.1f);
        tip.show_tip(bounds, tip_pivot, target_pivot);
    }

    #endregion

    #region STATE

    AbilityCore core 
    {
        get 
        {
            // Builds the core again whenever the cached reference is null.
            return ability_core ?? build_core();
        }
    }

    AbilityCore ability_core;

    public int slot
    {
        get 
        {
            return active_slot;
        }
    }

    public bool is_active
    {
        get
        {
            return active_slot >= 0;
        }
    }

    public bool is_usable
    {
        get
        {
            return core.is_usable();
        }
    }

    public Core.Layer timeline
    {
        get
        {
            return Core.Layer.main;
        }
    }

    #endregion

    #region LOGIC

    public int get_uses()
    {
        return uses;
    }

    public double get_equiptime()
    {
        return equiptime;
    }

    public double get_activetime()
    {
        return activetime;
    }

    public void reassemble() 
    {
        core.reassemble();
    }

    public void use()
    {
        if (slot < 0) 
        {
            Debug.LogError("inactive ability herererer " + model.name + " " + slot);
        }

        // A use counts only when no duration is running and the core accepts it; a core that
        // returns false never counts or dispatches.
        if (duration.is_ready && core.use())
        {
            uses++;
            on_ability_use.dispatch(this);
        }
    }

    public void activate(int slot)
    {
        active_slot = slot;
        // Reassembling before core.activate lets the core set up with its perk values in place.
        reassemble();
        core.activate();
    }

    public void deactivate()
    {
        active_slot = -1;
        core.deactivate();
        set_automode(false);
    }

    public void update_frame(bool slot_active)
    {
        float dt = timeline.delta_time;
        equiptime += dt;

        // track active time
        if (!duration.is_ready)
        {
            // Adds no more than the duration left, e.g. 0.05 left with dt 0.1 adds 0.05 rather
            // than 0.1.
            float time = duration.get_cooldown();
            float subtract = time - dt;
            activetime += subtract > 0 ? dt : time;
        }

        // Timers keep running when the slot is not active, so cooldowns still recover.
        cooldown.update(dt);
        duration.update(dt);

        // update core only when active
        if (slot_active)
        {
            core.update_frame();
        }
    }

    AbilityCore build_core() 
    {
        ability_core = model.get_core();
        // init receives this Ability, giving the core access to the cooldown, duration and
        // timeline.
        ability_core.init(this);
        return ability_core;
    }
    #endregion

    #region AUTOCAST 

    public bool automode()
    {
        return autocast;
    }

    public void set_automode(bool value)
    {
        autocast = value;
    }
    #endregion
}
