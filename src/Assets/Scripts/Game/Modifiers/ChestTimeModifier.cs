/*
 * Adds the modifier additively to GM.drop_time_reduction under the chest_time tag, so its
 * description and its target parameter carry different names.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/ChestTimeModifier")]
public class ChestTimeModifier : ParameterModifier {

	public override string get_tag() {
		return "chest_time";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.drop_time_reduction.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
