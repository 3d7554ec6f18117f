/*
 * Raises the hp maximum by modifier.value on apply and lowers it by the same amount on discard,
 * with is_active allowing each direction only once in turn.
 */
using System;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/MaxHpModifier")]
public class MaxHpModifier : ParameterModifier {
	[NonSerialized]
	private bool is_active;

	public override string get_tag() {
		return "max_hp_add";
	}

	protected override void OnEnable() {
		base.OnEnable();
		is_active = false;
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (!is_active && can_be_applied) {
			is_active = true;
			GM.data.hp.change_max((float)modifier.value);
		}
	}

	public override void discard_modifier() {
		if (is_active) {
			is_active = false;
			// Mirrors the cast used on apply so the two changes cancel.
			GM.data.hp.change_max(-(float)modifier.value);
		}
	}

}
