/*
 * Adds the modifier additively to GM.counter_damage when can_be_applied allows it, with
 * modifier.value shown in the counter_attack description.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CounterAttackModifier")]
public class CounterAttackModifier : ParameterModifier {

	public override string get_tag() {
		return "counter_attack";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.counter_damage.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
