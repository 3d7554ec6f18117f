/*
 * Raises GM.autoaim by one while this asset is applied and lowers it on discard, with the applied
 * flag pairing each increment with at most one decrement.
 */
using System;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/AutoaimModifier")]
public class AutoaimModifier : ParameterModifier {
	[NonSerialized]
	private bool applied;

	public override string get_tag() {
		return "autoaim";
	}

	protected override void OnEnable() {
		base.OnEnable();
		// Cleared on enable since the flag is never saved with the asset.
		applied = false;
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value);
	}

	public override void apply_modifier() {
		if (!applied && can_be_applied) {
			GM.autoaim += 1;
			applied = true;
		}
	}
	public override void discard_modifier() {
		if (applied) {
			GM.autoaim -= 1;
			applied = false;
		}
	}
}
