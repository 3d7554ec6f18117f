/*
 * Adds the modifier to GM.gold_value as an additive or multiplicative term; for multipliers the
 * tag and description split into a bonus above one and a reduction at or below one.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Modifiers/GoldValueModifier")]
public class GoldValueModifier : ParameterModifier {
	[SerializeField]
	private bool additive;

	public override string get_tag() {
		// Returns an empty tag when there is no modifier, before any access to its value.
		if (modifier == null) return string.Empty;
		if (additive) return "gold_value_add";
		if (modifier.value > 1) return "gold_value_percent";
		return "gold_value_reduce";
	}

	public override void append_description(StringBuilder string_builder) {
		if (additive) {
			string_builder.AppendFormat(description.value, modifier.value);
		} else if (modifier.value > 1) {
			string_builder.AppendFormat(description.value, modifier.value - 1d);
		} else {
			string_builder.AppendFormat(description.value, 1d - modifier.value);
		}
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			if (additive) {
				GM.gold_value.add_additive_mod(modifier);
			} else {
				GM.gold_value.add_multiplicative_mod(modifier);
			}
		}
	}

	public override void discard_modifier() {
		modifier.disable();
	}
}
