/*
 * True once the coin total reaches value; the description shows value through Numbers.write_number
 * rather than plain ToString.
 */
using System.Text;
using UnityEngine;

public class CoinPredicate : ParameterPredicate {
	[SerializeField]
	private double value;

	public override bool check() {
		return GM.data.coins.get_total() >= value;
	}

	public override string get_tag() {
		return "coins_total";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, Numbers.write_number(value));
	}
}
