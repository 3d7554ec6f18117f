/*
 * Base asset for the parameter modifiers: it owns the modifier value, loads the localized
 * description from the subclass tag on enable, and rolls and scales that value through ModData.
 * build_data stores a random roll rounded to two decimals, tune turns the roll into a level-scaled
 * amount folded into modifier.value, and ModData writes the id and the roll times one hundred as
 * text and parses them back.
 */
using System;
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/ParameterModifier")]
public abstract class ParameterModifier : ScriptableObject {
	[SerializeField]
	private bool level_function = true;

	private const string group_name = "modifiers";

	[SerializeField]
	public int identifier;
	[SerializeField]
	public MutableDouble.Modifier modifier;

	private string data_template = "i:{0};v:{1}";
	[SerializeField]
	private bool additive_tune = true;
	[SerializeField]
	private Vector2 mod_per_level;
	[SerializeField]
	protected bool obsolete;

	protected LocalizedString description;

	public bool is_obsolete => obsolete;
	/// <summary>
	/// Blocks applying while the modifier is already queued or the asset is obsolete.
	/// </summary>
	public virtual bool can_be_applied => !modifier.in_queue && !obsolete;

	public virtual void build_data(ModData data) {
		data.modifier_id = identifier;
		data.value = (float)Math.Round(UnityEngine.Random.value, 2);
	}

	public virtual void tune(ModData data, int level) {
		// With mod_per_level (1, 3) and a roll of 0.5, mod is 2; at level 4 it becomes 8 when
		// level_function is set, then is added to or multiplied into the value.
		double mod = Mathf.Lerp(mod_per_level.x, mod_per_level.y, data.value);
		if (level_function) mod *= level;
		modifier.value = additive_tune ? modifier.value + mod : modifier.value * mod;
	}

	public abstract void apply_modifier();
	public abstract void discard_modifier();
	public abstract string get_tag();
	public abstract void append_description(StringBuilder string_builder);

	protected virtual void OnEnable() {
		description = new LocalizedString(group_name, get_tag());
	}

	public class ModData {
		private const string model_template = ";m:{0}";
		private const string data_template = "i:{0};v:{1}";

		public int modifier_id;
		public int model_id;
		public float value;

		public ModData() {
			modifier_id = 0;
			value = 0;
			model_id = -1;
		}

		public virtual void serialize(StringBuilder sb) {
			sb.AppendFormat(data_template, modifier_id, value * 100);
			if (model_id > -1) {
				sb.AppendFormat(model_template, model_id);
			}
		}

		public void deserialize(string str) {
			string[] s_values = str.Split(';');
			foreach(string entry in s_values) {
				string[] split_value = entry.Split(':');
				parse_value(split_value[0][0], split_value[1]);
			}
		}

		protected virtual void parse_value(char key, string str) {
			if(key == 'v') {
				value = float.Parse(str) / 100f;
			} else if(key == 'i') {
				modifier_id = int.Parse(str);
			} else if(key == 'm') {
				model_id = int.Parse(str);
			}
		}
	}
}
