/*
 * Abstract base for ability behaviours stored as ScriptableObject assets. init() binds the core to
 * its Ability controller. reassemble() resets the controller's cooldown and duration to the
 * serialized defaults, and subclasses call base first. activate and deactivate toggle is_active.
 * build_tip fills cached tooltip strings that subclasses then append as label and value pairs.
 */
using UnityEngine;

public abstract class AbilityCore : ScriptableObject
{
    /// <summary>
    /// Localization keys read from the abilities table when building tooltips.
    /// </summary>
    public const string abilities_tab = "abilities";
    public const string duration_tag = "a_duration";
    public const string cooldown_tag = "a_cooldown";
    public const string damage_tag = "a_damage";
    public const string bounces_tag = "a_bounces";
    public const string crit_tag = "a_crit_chance";
    public const string amount_tag = "a_count";
    public const string drop_chance_tag = "a_drop_chance";
    public const string period_tag = "a_period";
    public const string uses_tag = "a_uses";
    public const string equiptime_tag = "a_equiptime";
    public const string activetime_tag = "a_activetime";
    public const string bonus_damage = "a_bonus_damage";
    public const string monster_count = "a_monster_count";

    /// <summary>
    /// Formatter objects reused across tooltip builds; build_tip refreshes their values.
    /// </summary>
    protected readonly StringTime duration_tip = new StringTime();
    protected readonly StringTime cooldown_tip = new StringTime();
    protected readonly StringNumber uses_tip = new StringNumber();
    protected readonly StringTime activetime_tip = new StringTime();
    protected readonly StringTime equiptime_tip = new StringTime();

    [SerializeField]
    protected bool usable;
    [SerializeField]
    protected float default_cooldown;
    [SerializeField]
    protected float default_duration;
    [SerializeField]
    protected AudioSet use_snd;

    /// <summary>
    /// Runtime state is excluded from serialization so it does not persist in the asset.
    /// </summary>
    [System.NonSerialized]
    protected Ability controller;
    [System.NonSerialized]
    protected bool is_active;
    protected bool show_stats;

    public bool is_usable()
    {
        return usable;
    }

    /// <summary>
    /// Subclasses call this first so uses, active time and equip time are current before they read
    /// the tip strings.
    /// </summary>
    public virtual void build_tip(GenericTooltip tip)
    {
        uses_tip.set_value(controller.get_uses());
        activetime_tip.set_value(controller.get_activetime());
        equiptime_tip.set_value(controller.get_equiptime());
    }

    /// <summary>
    /// Writes the label line, then the value line, then a small gap.
    /// </summary>
    protected void add_tip_stat(string label, string value, GenericTooltip tip)
    {
        tip.add_text(label, Color.white, 2, TMPro.TextAlignmentOptions.Left, TMPro.FontStyles.Normal, false);
        tip.add_text(value, Color.white, 2, TMPro.TextAlignmentOptions.Left, TMPro.FontStyles.Normal, true);
        tip.space(0.05f);
    }

    public abstract bool use();

    public virtual void init(Ability controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// Resets the controller's timers to the serialized defaults. Overrides call base first, then
    /// apply their own changes.
    /// </summary>
    public virtual void reassemble()
    {
        controller.cooldown.time = default_cooldown;
        controller.duration.time = default_duration;
    }

    public virtual void activate()
    {
        is_active = true;
    }

    public virtual void deactivate()
    {
        is_active = false;
    }

    public virtual void update_frame()
    {
    }
}
