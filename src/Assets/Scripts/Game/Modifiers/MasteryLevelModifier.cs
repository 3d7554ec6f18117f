/*
 * With a mastery model set, hands the modifier to that mastery's level modifiers by tid; without
 * one, adds it additively to GM.level_damage and uses the mastery_level_total tag.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/MasteryLevelModifier")]
public class MasteryLevelModifier : ParameterModifier {

	[SerializeField]
	private PotentialModel model;

	public override string get_tag() {
		return model != null ? "mastery_level" : "mastery_level_total";
	}

	public override void append_description(StringBuilder string_builder) {
		if (model != null) {
			// Formats first with the value and mastery name, then appends the result as a format
			// string.
			string_builder.AppendFormat(
				string.Format(description.value, 
				modifier.value, model.get_local_name()));
		} else {
			string_builder.AppendFormat(string.Format(description.value, modifier.value));
		}
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			if (model != null) {
				GM.data.masteries.add_mastery_level_modifier(model.tid, modifier);
			} else {
				GM.level_damage.add_additive_mod(modifier);
			}
		}
	}

	public override void discard_modifier() {
		modifier.disable();
	}
}
