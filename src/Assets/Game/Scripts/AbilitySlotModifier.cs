/*
 * Grants one extra ability slot while the modifier is applied. apply_modifier adds the slot
 * through GM.data.abilities and discard_modifier takes it back. A non-serialized flag makes both
 * calls idempotent, so repeated applies or discards never move the slot count by more than one.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/AbilitySlotModifier")]
public class AbilitySlotModifier : ParameterModifier
{
        [System.NonSerialized] bool slot_added;

        public AbilitySlotModifier() { }

        protected override void OnEnable()
        {
                base.OnEnable();
                slot_added = false;
        }

        public override string get_tag()
        {
                return "ability_slot";
        }

        public override void append_description(StringBuilder string_builder)
        {
                // AppendFormat is called with no arguments, so a literal brace in the localized
                // text must be doubled or formatting throws.
                string_builder.AppendFormat(description.value);
        }

        public override void apply_modifier()
        {
                if (can_be_applied && !slot_added) {
                        slot_added = true;
                        GM.data.abilities.add_slot();
                }
        }

        public override void discard_modifier()
        {
                if (slot_added) {
                        slot_added = false;
                        GM.data.abilities.remove_slot();
                }
        }
}
