/*
 * Adds the modifier to one mastery's damage modifiers, where the mastery is picked at random when
 * the data is built and restored from model_id when tuned.
 */
using System;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/MasteryModifier")]
public class MasteryModifier : ParameterModifier {

	private const string mastery_template = ";m:{1}";
	[SerializeField]
	private PotentialModel model;

	public override string get_tag() {
		return "mastery";
	}

	public override void append_description(StringBuilder string_builder) {
		if (model != null) {
			string_builder.AppendFormat(description.value, model.get_local_name(), modifier.value - 1d);
		}
	}

	public override void build_data(ModData data) {
		base.build_data(data);
		// Lerp maps Random.value to 0..count and FloorToInt truncates; Min caps the case where
		// Random.value is 1, so count 4 gives indices 0 to 3.
		data.model_id = Math.Min(Mathf.FloorToInt(Mathf.Lerp(0, GM.models.masteries.count, UnityEngine.Random.value)), GM.models.masteries.count - 1);
	}

	public override void tune(ModData data, int level) {
		base.tune(data, level);
		model = GM.models.masteries[data.model_id];
	}

	public override void apply_modifier() {
		if (model == null || !can_be_applied) return;
		Potential mastery = GM.data.masteries.get_item(model.tid);
		if (mastery != null) {
			mastery.add_damage_modifier(modifier);
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}
}
