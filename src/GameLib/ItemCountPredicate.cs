/*
 * True when the inventory holds at least count of the given consumable model; the description
 * receives count first and the model's local name second.
 */
using System.Text;
using UnityEngine;

public class ItemCountPredicate : ParameterPredicate {
	[SerializeField]
	private ConsumableModel model;
	[SerializeField]
	private double count;

	public override bool check() {
		return GM.data.inventory.get_item_count(model) >= count;
	}
	public override string get_tag() {
		return "item_count";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, count.ToString(), model.get_local_name());
	}
}
