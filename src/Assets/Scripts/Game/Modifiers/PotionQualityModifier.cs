/*
 * Adds the modifier additively to GM.potion_quality; the description is appended without
 * arguments, so it shows no number.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/PotionQualityModifier")]
public class PotionQualityModifier : ParameterModifier {

	public override string get_tag() {
		return "potion_quality";
	}

	public override void append_description(StringBuilder string_builder) {
		// Any {n} placeholder in the text would make AppendFormat throw.
		string_builder.AppendFormat(description.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.potion_quality.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
