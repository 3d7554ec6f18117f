/*
 * Holds once GM.data.chests.get_total() reaches value; a total of 10 meets a value of 10, and the
 * threshold fills the description.
 */
using System.Text;
using UnityEngine;

public class ChestsPredicate : ParameterPredicate {

	[SerializeField]
	private double value;

	public override bool check() {
		return GM.data.chests.get_total() >= value;
	}

	public override string get_tag() {
		return "chests";
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, value.ToString());
	}
}
