/*
 * Multiplies GM.crit_damage by the modifier and describes it as the gain over one.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CritDamageModifier")]
public class CritDamageModifier : ParameterModifier {

	public override string get_tag() {
		return "crit_damage";
	}

	public override void append_description(StringBuilder string_builder) {
		// A value of 1.5 shows as 0.5.
		string_builder.AppendFormat(description.value, modifier.value - 1);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.crit_damage.add_multiplicative_mod(modifier);
		}
	}

	public override void discard_modifier() {
		modifier.disable();
	}

}
