/*
 * Grants a buff for the controller's duration. While the buff lasts, the first use of any other
 * ability resets that ability's cooldown and ends the buff early. hide is the one exit path,
 * shared by duration expiry, that reset trigger and deactivate.
 */
using UnityEngine;

public class PractiveCore : AbilityCore {
    [SerializeField] BuffModel buff;

    [System.NonSerialized] bool effect_enabled;

    public override void reassemble() {
        base.reassemble();
        cooldown_tip.set_value(controller.cooldown.time);
    }

    public override void activate() {
        base.activate();
        Ability.on_ability_use.add(on_ability_used);
    }

    public override void deactivate() {
        // Hiding first makes sure the buff never outlives the equipped ability.
        hide();
        base.deactivate();
        Ability.on_ability_use.remove(on_ability_used);
    }

    public override bool use() {
        if (controller.cooldown.is_ready) {
            controller.cooldown.start(GM.cdr.value);
            controller.duration.start(0);
            GM.data.buffs.activate_buff(buff);
            effect_enabled = true;
            return true;
        }
        return false;
    }

    public override void update_frame() {
        base.update_frame();
        if (effect_enabled && controller.duration.is_ready) hide();
    }

    void hide() {
        effect_enabled = false;
        controller.duration.reset();
        GM.data.buffs.remove(buff);
    }

    void on_ability_used(Ability ability) {
        // The controller check keeps this ability's own use from consuming the effect.
        if (effect_enabled && ability != controller) {
            ability.cooldown.reset();
            hide();
        }
    }

    public override void build_tip(GenericTooltip tip) {
        base.build_tip(tip);
        tip.space();
        add_tip_stat(LocalController.get_string(abilities_tab, cooldown_tag), cooldown_tip.str, tip);
        if (show_stats) {
            tip.space(0.1f);
            add_tip_stat(LocalController.get_string(abilities_tab, uses_tag), uses_tip.str, tip);
            add_tip_stat(LocalController.get_string(abilities_tab, equiptime_tag), equiptime_tip.str, tip);
        }
    }
}
