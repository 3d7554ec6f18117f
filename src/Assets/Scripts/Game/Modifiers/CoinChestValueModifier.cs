/*
 * Adds the modifier to GM.chest_coin_value as an additive or multiplicative term depending on the
 * additive flag, which also switches the description tag.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/CoinChestValueModifier")]
public class CoinChestValueModifier : ParameterModifier {
	[SerializeField]
	private bool additive;

	public override string get_tag() {
		return additive ? "coin_chest_add" : "coin_chest_percent";
	}

	public override void append_description(StringBuilder string_builder) {
		if (additive) {
			string_builder.AppendFormat(description.value, modifier.value);
		} else {
			// Multiplicative values are shown minus one, so 1.2 is described as 0.2.
			string_builder.AppendFormat(description.value, modifier.value - 1d);
		}
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			if (additive) {
				GM.chest_coin_value.add_additive_mod(modifier);
			} else {
				GM.chest_coin_value.add_multiplicative_mod(modifier);
			}
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
