/*
 * An owned rune that wraps its RuneModel, remembers which active slot holds it (-1 when none), and
 * each frame adds equipped time and active time from the main timeline.
 */
using UnityEngine;

[System.Serializable]
public class Rune : Item<RuneModel>
{
        [SerializeField] int active_slot;
        [SerializeField] int uses;

        [SerializeField] double equiptime;
        [SerializeField] double activetime;

        public ManualCooldown duration;
        [SerializeField] public double charges;

        public static readonly EventDispatcher<Rune> on_rune_use = new EventDispatcher<Rune>();

        public Rune(RuneModel model) : base(model)
        {
                active_slot = -1;
                duration = new ManualCooldown();
        }

        public static void show_tip(GenericTooltip tip, Ability item, Bounds bounds, Vector2 tip_pivot,
                                    Vector2 target_pivot, bool is_active = true)
        {
        }

        public int slot        { get { return active_slot; } }
        public bool is_active  { get { return active_slot >= 0; } }

        public Core.Layer timeline {
                get { return Core.Layer.main; }
        }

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

        public void use()
        {
                model.use();
        }

        public void activate(int slot)
        {
                // Any slot index of 0 or above counts as active; deactivate returns to -1.
                active_slot = slot;
        }

        public void deactivate()
        {
                active_slot = -1;
        }

        public void reassemble()
        {
                model.reassemble();
        }

        public void update_frame(bool slot_active)
        {
                var dt = timeline.delta_time;
                equiptime += dt;
                // Active time grows only while the duration cooldown runs, and by no more than
                // what is left of it: with 0.3 left and a 0.5 frame, 0.3 is added. The cooldown
                // updates only afterwards, so the remaining time is read before it shrinks.
                if (!duration.is_ready) {
                        var cd = duration.get_cooldown();
                        var diff = cd - dt;
                        activetime += diff > 0 ? dt : cd;
                }
                duration.update(dt);
        }
}
