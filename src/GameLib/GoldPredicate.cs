/*
 * Compares either the offline gold total or the current gold value with value, chosen by offline,
 * which also selects the tag gold_acc_offline or gold_acc.
 */
using System.Text;
using UnityEngine;

public class GoldPredicate : ParameterPredicate {
	[SerializeField]
	private double value;
	[SerializeField]
	private bool offline;

	public override bool check() {
		if (offline) {
			return GM.data.gold.get_offline_total() >= value;
		} else {
			return GM.data.gold.get_value() >= value;
		}
	}

	public override string get_tag() {
		return offline ? "gold_acc_offline" : "gold_acc";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, Numbers.write_number(value));
	}
}
