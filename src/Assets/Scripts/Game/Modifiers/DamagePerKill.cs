/*
 * Adds the modifier additively to GM.damage_per_kill; its menu entry is DamagePerKillModifier
 * though the class is DamagePerKill.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/DamagePerKillModifier")]
public class DamagePerKill : ParameterModifier {

	public override string get_tag() {
		return "damage_per_kill";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.damage_per_kill.add_additive_mod(modifier);
		}
	}
	/// <summary>
	/// Undoing relies on disable, not on removing it from GM.damage_per_kill.
	/// </summary>
	public override void discard_modifier() {
		modifier.disable();
	}
}
