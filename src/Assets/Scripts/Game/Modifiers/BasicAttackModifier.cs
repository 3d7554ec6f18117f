/*
 * Adds the modifier additively to GM.basic_attack when can_be_applied holds and shows
 * modifier.value in the localized description tagged basic_attack_mod.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/BasicAttackModifier")]
public class BasicAttackModifier : ParameterModifier {

	public override string get_tag() {
		return "basic_attack_mod";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.basic_attack.add_additive_mod(modifier);
		}
	}
	/// <summary>
	/// Disabling the modifier is the whole undo step.
	/// </summary>
	public override void discard_modifier() {
		modifier.disable();
	}

}
