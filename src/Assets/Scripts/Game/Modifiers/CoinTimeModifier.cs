/*
 * Adds the modifier additively to GM.coin_time and formats modifier.value into the coin_time
 * description; discarding just disables the modifier.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CoinTimeModifier")]
public class CoinTimeModifier : ParameterModifier {

	public override string get_tag() {
		return "coin_time";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.coin_time.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
