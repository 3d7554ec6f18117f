/*
 * True when the collected items total is at least the integer count, which is also passed directly
 * as the description's argument.
 */
using System.Text;
using UnityEngine;

public class EquipmentCollectedPredicate : ParameterPredicate {
	[SerializeField]
	private int count;

	public override string get_tag() {
		return "items_collected";
	}

	public override bool check() {
		return count <= GM.data.items_collected.get_total();
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, count);
	}
}
