/*
 * Holds once the total bosses count in GM.data reaches count, and writes that threshold into the
 * boss_kills description.
 */
using System.Text;
using UnityEngine;

public class BossPredicate : ParameterPredicate {
	[SerializeField]
	private double count;

	public override bool check() {
		return GM.data.bosses.get_total() >= count;
	}

	public override string get_tag() {
		return "boss_kills";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, count.ToString());
	}
}
