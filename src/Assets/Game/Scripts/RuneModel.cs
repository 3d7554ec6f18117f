/*
 * Rune behaviours built on RuneModel, whose instances act through a Rune controller that holds the
 * charges and the duration. RuneModel.init(Rune) must be called before is_ready or build_tip,
 * since both read the controller. While activated, both subclasses subscribe to
 * GM.on_monster_killed and gain one charge per kill, capped at required_charges. use spends the
 * charges once is_ready: BasicAttackRune multiplies the basic attack until its duration ends, and
 * StealingRune drops a coin at every spawned monster.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;

public class BasicAttackRune : RuneModel
{
        private MutableDouble.Modifier mod;
        [NonSerialized] private bool rune_active = false;
        [SerializeField] private double default_mod = 1.3f;
        public BasicAttackRune() {}
        public override void init(int table_index)
        {
                base.init (table_index);
                // The modifier is created here from default_mod, so init must come before use or
                // deactivate.
                mod = new MutableDouble.Modifier(default_mod);
        }

        public override void activate()
        {
                base.activate();
                GM.on_monster_killed.add(on_hit);
        }

        public override void deactivate()
        {
                base.deactivate ();
                rune_active = false;
                // Deactivation undoes any running boost, resets the duration and stops counting
                // kills.
                mod.disable();
                controller.duration.reset();
                GM.on_monster_killed.remove(on_hit);
        }

        public override bool use()
        {
                if (is_ready) {
                        // The charges are spent and the duration started; update_frame disables
                        // the modifier once the duration reports ready.
                        rune_active = true;
                        controller.charges = 0;
                        controller.duration.start(0);
                        GM.basic_attack.add_multiplicative_mod(mod);
                }
                return false;
        }

        public override void update_frame()
        {
                base.update_frame ();
                // Checked every frame, so the boost ends on the first frame the duration is ready.
                if (rune_active && controller.duration.is_ready) {
                        rune_active = false;
                        mod.disable();
                }
        }

        void on_hit(Unit unit)
        {
                // Kills during an active boost earn no charge.
                if (!rune_active) {
                        controller.charges += 1;
                        if (controller.charges > required_charges) {
                                controller.charges = required_charges;
                        }
                }
        }
}

[CreateAssetMenu(menuName = "Runes/StealingRune")]
public class StealingRune : RuneModel
{
        public StealingRune() { }

        public override void activate()
        {
                base.activate();
                GM.on_monster_killed.add(on_kill);
        }

        public override void deactivate()
        {
                base.deactivate();
                GM.on_monster_killed.remove(on_kill);
        }

        public override bool use()
        {
                if (is_ready) {
                        controller.charges = 0;
                        // One coin drops per spawned monster at its aim point; with no monsters
                        // nothing drops, but the charges are still spent.
                        var monsters = GM.scene.spawner.get_monsters();
                        for (var i = 0; i < monsters.Count; ++i) {
                                GM.drop.coin(monsters[i].get_aim_point(0), Numbers.coin_value(), 1.0f);
                        }
                        return true;
                }
                return false;
        }

        void on_kill(Unit unit)
        {
                controller.charges += 1;
                if (controller.charges > required_charges) {
                        controller.charges = required_charges;
                }
        }
}

public class RuneModel : ItemModel
{
        [SerializeField] LocalizedString ability_description;
        [SerializeField] protected AudioSet use_snd;

        /// <summary>
        /// Set by init(Rune); is_ready and build_tip dereference it.
        /// </summary>
        [NonSerialized] protected Rune controller;
        [NonSerialized] protected bool is_active = false;
        [NonSerialized] protected double required_charges;

        protected readonly StringTime duration_tip = new StringTime();
        protected readonly StringNumber uses_tip = new StringNumber();
        protected readonly StringTime activetime_tip = new StringTime();
        protected readonly StringTime equiptime_tip = new StringTime();

        public RuneModel() { }

        public virtual bool is_ready {
                get {
                        // The rune is ready once charges reach required_charges: with 3 required,
                        // 2 charges are not enough and 3 are.
                        return required_charges <= controller.charges;
                }
        }

        public double get_charges()
        {
                return required_charges;
        }

        public virtual bool use()
        {
                return false;
        }

        protected override void build_description()
        {
                description = ability_description.value;
        }

        /**************
         * interface *
         *************/
        public virtual void init(Rune controller)
        {
                this.controller = controller;
        }

        public virtual void reassemble() { }

        public virtual void activate()
        {
                is_active = true;
        }

        public virtual void deactivate()
        {
                is_active = false;
        }

        /// <summary>
        /// Only refreshes the formatted use count, active time and equip time from the controller's
        /// counters.
        /// </summary>
        public virtual void build_tip(GenericTooltip tip)
        {
                uses_tip.set_value(controller.get_uses());
                activetime_tip.set_value(controller.get_activetime());
                equiptime_tip.set_value(controller.get_equiptime());
        }

        public virtual void update_frame () { }

        protected void add_tip_stat(string label, string value, GenericTooltip tip)
        {
                // Label and value are added as two white, size 2, left-aligned lines, followed by
                // a small gap.
                tip.add_text(label, Color.white, 2, TextAlignmentOptions.Left, FontStyles.Normal, false);
                tip.add_text(value, Color.white, 2, TextAlignmentOptions.Left, FontStyles.Normal, true);
                tip.space(0.05f);
        }
}
