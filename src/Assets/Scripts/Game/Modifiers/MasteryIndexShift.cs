/*
 * Keeps GM.mastery_index_shift at the highest index among the masteries of all applied assets,
 * using a static list shared by every instance as the record of active indices.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/MasteryIndexShift")]
public class MasteryIndexShift : ParameterModifier {

	[SerializeField]
	private PotentialModel model;

	/// <summary>
	/// Static and shared by all assets; duplicate indices stay as separate entries.
	/// </summary>
	private static readonly List<int> shifts = new List<int>();

	public override string get_tag() {
		return "mastery_index";
	}

	public override void append_description(StringBuilder string_builder) {
		if (model != null) {
			string_builder.AppendFormat(description.value, model.get_local_name());
		}
	}

	public override void apply_modifier() {
		if (model == null || !can_be_applied) return;
		Potential mastery = GM.data.masteries.get_item(model.tid);
		if (mastery == null) return;
		int model_index = mastery.get_index();
		shifts.Add(model_index);
		if (mastery != null && model_index > GM.mastery_index_shift) {
			GM.mastery_index_shift = model_index;
		}
	}

	public override void discard_modifier() {
		if (model == null) return;
		Potential mastery = GM.data.masteries.get_item(model.tid);
		if (mastery == null) return;
		int model_index = mastery.get_index();
		shifts.Remove(model_index);
		if (mastery != null && model_index >= GM.mastery_index_shift) {
			// Recomputes the maximum from the remaining entries, or 0 when none are left; for
			// example, indices 2 and 5 with 5 removed give 2.
			GM.mastery_index_shift = shifts.Count > 0 ? shifts.Max() : 0;
		}
	}

}
