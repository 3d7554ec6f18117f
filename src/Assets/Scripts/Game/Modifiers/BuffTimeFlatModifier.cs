/*
 * Adds the modifier as an additive term to GM.buff_time_flat and fills the description's first
 * placeholder with modifier.value.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/BuffTimeFlatModifier")]
public class BuffTimeFlatModifier : ParameterModifier {

	public override string get_tag() {
		return "buff_time_flat";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	/// <summary>
	/// Skipped while the modifier is queued or the asset is obsolete.
	/// </summary>
	public override void apply_modifier() {
		if (can_be_applied) {
			GM.buff_time_flat.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
