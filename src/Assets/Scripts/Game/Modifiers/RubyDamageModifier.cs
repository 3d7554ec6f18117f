/*
 * Uses the gem field to pick both the tag and the target: ruby adds the modifier to
 * GM.damage_per_ruby, topaz to GM.gold_per_topaz, and sapphire to GM.damage_per_sapphire, all
 * additively.
 */
using System.Text;
using UnityEngine;

[CreateAssetMenu(menuName = "Modifiers/RubyDamageModifier")]
public class RubyDamageModifier : ParameterModifier {
	public enum GemType {
		ruby,
		topaz,
		sapphire,
	}

	public GemType gem;

	public override string get_tag() {
		if (gem == GemType.ruby) {
			return "ruby_damage_mod";
		} else if (gem == GemType.topaz) {
			return "topaz_gold_mod";
		} else {
			return "sapphire_damage_mod";
		}
	}

	public override void append_description(StringBuilder string_builder) {
		string_builder.AppendFormat(description.value, modifier.value);
	}

	public override void apply_modifier() {
		if (can_be_applied) {
			if (gem == GemType.ruby) {
				GM.damage_per_ruby.add_additive_mod(modifier);
			} else if (gem == GemType.topaz) {
				GM.gold_per_topaz.add_additive_mod(modifier);
			} else {
				GM.damage_per_sapphire.add_additive_mod(modifier);
			}
		}
	}
	public override void discard_modifier() {
		modifier.disable();
	}

}
