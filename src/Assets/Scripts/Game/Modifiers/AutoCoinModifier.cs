/*
 * Counts this asset as one source of GM.auto_coin: applying raises the counter by one, discarding
 * lowers it, and the applied flag keeps each asset from counting twice.
 */
using System;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/AutoCoinModifier")]
public class AutoCoinModifier : ParameterModifier {
	/// <summary>
	/// Not serialized, so OnEnable sets it back to false each time the asset is enabled.
	/// </summary>
	[NonSerialized]
	private bool applied;

	public override string get_tag() {
		return "auto_coin";
	}

	protected override void OnEnable() {
		base.OnEnable();
		applied = false;
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value);
	}

	public override void apply_modifier() {
		if (!applied && can_be_applied) {
			GM.auto_coin += 1;
			applied = true;
		}
	}
	public override void discard_modifier() {
		if (applied) {
			GM.auto_coin -= 1;
			applied = false;
		}
	}

}
