/*
 * Compares GM.data.consecutive_hits.get_max() with count, true at equality, and writes count into
 * the consecutive_hits description.
 */
using System.Text;
using UnityEngine;

public class ConsecutiveHitsPreidcate : ParameterPredicate {
	[SerializeField]
	private double count;

	public override bool check() {
		return GM.data.consecutive_hits.get_max() >= count;
	}

	public override string get_tag() {
		return "consecutive_hits";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, count.ToString());
	}
}
