/*
 * Adds the modifier additively to GM.crit_chance and shows its value in the description;
 * can_be_applied stops a second add while the modifier is queued.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CritChanceModifier")]
public class CritChanceModifier : ParameterModifier {

	public override string get_tag() {
		return "crit_chance";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.crit_chance.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
