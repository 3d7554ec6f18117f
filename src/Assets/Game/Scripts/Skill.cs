/*
 * An owned skill. show_tip lays out the tooltip for any SkillModel, and apply and disable switch
 * the model's parameter modifiers on and off. The modifier array is taken from the model on the
 * first apply and kept, so disable does nothing for a skill that was never applied.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Skill : Item<SkillModel>
{
        private ParameterModifier[] modifiers;

        private const float max_width = 6f;

        private const string group             = "default";
        private const string purchase_tip      = "click_to_purchase";
        private const string effects           = "effects";
        private const string requires          = "requires";
        private const string max_masteries     = "max_masteries";

        public Skill(SkillModel model) : base(model) {}

        /********************
         * public interface *
         *******************/
        public static void show_tip(GenericTooltip tip, SkillModel model, Bounds bounds,
                                    bool show_gold, Vector2 tip_origin, Vector3 tip_pivot)
        {
                // Header colour precedence is ability, then mastery, then the default skill
                // colour.
                var color = GM.parameters.skill_color;
                if (model.has_ability) {
                        color = GM.parameters.ability_color;
                }
                else if (model.has_mastery) {
                        color = GM.parameters.mastery_color;
                }

                // The tip is as wide as the description wants at size 2.5, but never wider than 6
                // units.
                var width = Mathf.Min(max_width, tip.get_prefered_size(model.get_description(), 2.5f,
                                      TextAlignmentOptions.Center, FontStyles.Normal).x);
                tip.start_building(width);
                tip.add_header(model.get_local_name(), color);
                tip.space(0.1f);

                tip.add_text(LocalController.get_string(group, effects) , GM.parameters.tip_color,
                              GM.parameters.tip_help_size, TextAlignmentOptions.Center, FontStyles.Normal, true);
                tip.add_text(model.get_description(), Color.white, 2.5f,
                             TextAlignmentOptions.Center, FontStyles.Normal, true);

                if (model.has_requirements) {
                        tip.space(0.1f);
                        tip.add_text(LocalController.get_string(group, requires), GM.parameters.tip_color,
                                     GM.parameters.tip_help_size, TextAlignmentOptions.Center, FontStyles.Normal, true);
                        tip.add_text(model.get_req(), Color.white, 2.5f,
                                     TextAlignmentOptions.Center, FontStyles.Normal, true);
                }

                // Mastery skills always show either a price or, when no mastery slot is free, a
                // limit notice; show_gold only matters for other skills.
                if (model.has_mastery) {
                        tip.space(0.1f);
                        if (GM.data.masteries.has_free_slot) {
                                tip.add_tip (LocalController.get_string(group, purchase_tip));
                                tip.add_price (model.get_cost());
                        } else {
                                tip.add_tip (LocalController.get_string(group, max_masteries));
                        }
                }
                else if (show_gold) {
                        tip.space(0.1f);
                        tip.add_tip (get_tip_text());
                        tip.add_price (model.get_cost());
                }

                tip.space(0.1f);
                tip.show_tip(bounds, tip_pivot, tip_origin);
        }


        static string get_tip_text()
        {
                return LocalController.get_string(group, "tap_to_purchase");
        }

        /// <summary>
        /// Delegates to SkillModel.get_cost, so the price can change with the masteries owned.
        /// </summary>
        public double get_cost()
        {
                return model.get_cost();
        }

        public void apply ()
        {
                if (modifiers == null) {
                        // Modifiers are applied in array order. AbilitySlotModifier keeps its own
                        // flag, so applying it twice still adds only one slot.
                        modifiers = model.get_modifiers();
                }
                for (var i = 0; i < modifiers.Length; ++i) {
                        modifiers[i].apply_modifier();
                }
        }

        public void disable ()
        {
                // Discards in the same order as apply.
                if (modifiers != null) {
                        for (var i = 0; i < modifiers.Length; ++i) {
                                modifiers[i].discard_modifier();
                        }
                }
        }
}
