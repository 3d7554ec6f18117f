/*
 * Adds the modifier as an additive term to GM.difficulty_gold_mod and formats modifier.value into
 * the difficulty_gold description; discard disables it.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/DifficultyGoldModifier")]
public class DifficultyGoldModifier : ParameterModifier {

	public override string get_tag() {
		return "difficulty_gold";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.difficulty_gold_mod.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}
}
