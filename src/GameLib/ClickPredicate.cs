/*
 * Checks GM.data.hits.get_total() against count, true at equality, and prints count with
 * double.ToString in the hits description.
 */
using System.Text;
using UnityEngine;

public class ClickPredicate : ParameterPredicate {
	[SerializeField]
	private double count;

	public override bool check() {
		return GM.data.hits.get_total() >= count;
	}

	public override string get_tag() {
		return "hits";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, count.ToString());
	}
}
