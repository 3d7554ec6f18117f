/*
 * Adds the modifier to GM.damage_modifier either as a flat additive term or as a multiplier,
 * chosen by the flat flag, which also switches the tag.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/DamageModifier")]
public class DamageModifier : ParameterModifier {
	[SerializeField]
	private bool flat;

	public override string get_tag() {
		return flat ? "damage_flat" : "damage";
	}

	public override void append_description(StringBuilder string_builder) {
		if (flat) {
			string_builder.AppendFormat(description.value, modifier.value);
		} else {
			// Multipliers are described by their gain, so 1.25 reads 0.25.
			string_builder.AppendFormat(description.value, modifier.value - 1d);
		}
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			if (flat) {
				GM.damage_modifier.add_additive_mod(modifier);
			} else {
				GM.damage_modifier.add_multiplicative_mod(modifier);
			}
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
