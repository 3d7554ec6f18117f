/*
 * Adds the modifier additively to GM.hit_coin under the coin_hit tag and shows modifier.value in
 * the description; discard only disables it.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CoinHitModifier")]
public class CoinHitModifier : ParameterModifier {

	public override string get_tag() {
		return "coin_hit";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			GM.hit_coin.add_additive_mod(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
