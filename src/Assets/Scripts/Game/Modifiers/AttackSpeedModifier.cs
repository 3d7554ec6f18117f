/*
 * Adds the asset's modifier additively to GM.attack_speed_mod, skipping it while can_be_applied is
 * false, and formats its value into the description.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Modifiers/AttackSpeedModifier")]
public class AttackSpeedModifier : ParameterModifier {

	public override string get_tag() {
		return "attack_speed";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.attack_speed_mod.add_additive_mod(modifier);
		}
	}
	/// <summary>
	/// Undo goes through modifier.disable() instead of a removal call.
	/// </summary>
	public override void discard_modifier() {
		modifier.disable();
	}

}
