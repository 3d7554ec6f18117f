/*
 * Adds the modifier additively to GM.level_heal; its menu path is Modifiers/LevelHeal and its
 * description tag level_heal.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/LevelHeal")]
public class LevelHealModifier : ParameterModifier {

	public override string get_tag() {
		return "level_heal";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	/// <summary>
	/// Skipped while can_be_applied is false.
	/// </summary>
	public override void apply_modifier() {
		if (can_be_applied) {
			GM.level_heal.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
