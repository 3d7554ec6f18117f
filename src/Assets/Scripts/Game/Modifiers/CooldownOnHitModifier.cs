/*
 * Adds the modifier additively to GM.cdr_on_crit, under the tag cooldown_aa_crit.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CooldownOnHitModifier")]
public class CooldownOnHitModifier : ParameterModifier {

	public override string get_tag() {
		return "cooldown_aa_crit";
	}

	public override void append_description(StringBuilder string_builder) {
		// The text is formatted twice, so braces surviving the first pass are parsed again by
		// AppendFormat.
		string_builder.AppendFormat(string.Format(description.value, modifier.value));
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.cdr_on_crit.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
