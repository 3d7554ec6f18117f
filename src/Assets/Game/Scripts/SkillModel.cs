/*
 * Defines a purchasable skill: what it unlocks (an ability or a mastery), which modifiers it
 * applies, what it requires and what it costs. build_description composes three texts with the
 * shared string_builder in a fixed order: the description, then the requirement text, then the
 * header. get_local_name and get_req trigger that build lazily. meets_the_equirements is the gate
 * polled to reveal skills, get_cost prices the purchase from GM state, and OnValidate derives
 * levels, cost and the mastery modifier value from the chosen MasteryLevel in the editor.
 */
using UnityEngine;

[CreateAssetMenu]
public class SkillModel : ItemModel
{
        /// <summary>
        /// none is 999 rather than a low value, so the other levels map directly to head_tags
        /// indexes 0 to 7. Reset sets none explicitly because a fresh field would default to 0,
        /// which is newbie.
        /// </summary>
        public enum MasteryLevel
        {
                none = 999,
                newbie = 0,
                student = 1,
                amateur = 2,
                scholar = 3,
                expert = 4,
                adept = 5,
                master = 6,
                grand_master = 7
        }

        [SerializeField] bool add_custom_description;
        [SerializeField] LocalizedString custom_description;
        [SerializeField] bool is_shift = false;
        [SerializeField] bool persistent_skill = false;
        [SerializeField] bool shop_skill = true;
        [SerializeField] bool requires_unlock = false;
        [SerializeField] MasteryLevel mastery_level;

        [SerializeField] double cost;
        [SerializeField] PotentialModel target_potential;
        [SerializeField] int required_level = 0;
        [SerializeField] int target_level = 0;

        [SerializeField] AbilityModel unlock_ability;
        [SerializeField] PotentialModel unlock_mastery;

        [SerializeField] SkillModel prev_perk;

        [SerializeField] PredicateInspectorData requirements;
        [SerializeField] ModifierInspectorData modifiers;

        private string head;
        private string req;
        public bool has_requirements {get; private set;}
        public bool has_ability      { get { return unlock_ability != null; } }
        public bool has_mastery      { get { return unlock_mastery != null; } }
        public bool is_persistent    { get { return persistent_skill; } }

        /// <summary>
        /// One tag per MasteryLevel from newbie to grand_master, in enum order.
        /// </summary>
        static readonly string[] head_tags = {"mastery_newbie", "mastery_student", "mastery_amateur",
                                              "mastery_scholar", "mastery_expert", "mastery_adept",
                                              "mastery_master", "mastery_grand_master"};



        public SkillModel() { }

        /**********************
         * Public static data *
         **********************/
        public static string mastery_level_head(MasteryLevel level, PotentialModel mastery)
        {
                // Indexes head_tags by the enum value, so none (999) must never reach here;
                // build_head checks for it first.
                return string.Format(LocalController.get_string("skill", head_tags[(int)level]), mastery.get_local_name());
        }

        public PotentialModel get_target_mastery()
        {
                return target_potential;
        }

        public int get_target_level()
        {
                return target_level;
        }

        protected override void build_description()
        {
                // Returns at once when already built and sets the flag before building, so neither
                // the base get_description nor the lazy getters below ever rebuild.
                if (description_built) return;
                description_built = true;
                // Length is cleared because the builder is shared with build_req and may hold
                // earlier text.
                string_builder.Length = 0;

                if (has_ability) {
                        string_builder.AppendFormat(LocalController.get_string("modifiers", "unlock_ability_d"),
                                                    unlock_ability.get_local_name());
                        string_builder.Append("\n");
                }

                if (has_mastery) {
                        string_builder.AppendFormat(LocalController.get_string("modifiers", "unlock_mastery_d"),
                                                    unlock_mastery.get_local_name());
                        string_builder.Append("\n");
                        // Reads the unlocked mastery's own description, which that model builds
                        // for itself.
                        string_builder.Append(unlock_mastery.get_description());
                        string_builder.Append("\n");
                }

                if (add_custom_description) {
                        string_builder.Append(custom_description.value);
                        string_builder.Append("\n");
                }

                // Modifier lines are joined by newlines with none after the last; with no
                // modifiers, the text ends in the newline of the previous section.
                for (var i = 0; i < modifiers.data.Length; ++i) {
                        modifiers.data[i].append_description(string_builder);
                        if (i < modifiers.data.Length - 1) {
                                string_builder.Append("\n");
                        }
                }

                // The text must be copied out here, before build_req clears the shared builder.
                description = string_builder.ToString();

                build_req();
                build_head();
        }

        void build_req()
        {
                string_builder.Length = 0;
                // has_requirements is recomputed on each build. It turns true for a target
                // potential, a previous perk or at least one predicate.
                has_requirements = false;

                if (target_potential != null) {
                        has_requirements = true;
                        // Formats the potential's name and required_level into the localized
                        // requirement line.
                        string_builder.AppendFormat(LocalController.get_string("predicates", "potential_level"),
                                                    target_potential.get_local_name(), required_level);
                        string_builder.Append("\n");
                }

                if (prev_perk != null) {
                        has_requirements = true;
                        string_builder.AppendFormat(LocalController.get_string("predicates", "has_skill"),
                                                    prev_perk.get_local_name());
                        string_builder.Append("\n");
                }

                for (var i = 0; i <requirements.data.Length; ++i) {
                        requirements.data[i].append_description(string_builder);
                        has_requirements = true;
                        if (i < requirements.data.Length - 1) {
                                string_builder.Append("\n");
                        }
                }

                req = string_builder.ToString();
        }

        void build_head()
        {
                // Header precedence is a mastery level title, then the ability's name, then the
                // mastery's name, then the item's own localized name.
                if (mastery_level != MasteryLevel.none) {
                        // OnValidate resets mastery_level to none whenever target_potential is
                        // empty, which keeps a null potential out of this call.
                        head = mastery_level_head(mastery_level, target_potential);
                }
                else if (has_ability) {
                        head = unlock_ability.get_local_name();
                }
                else if (has_mastery) {
                        head = unlock_mastery.get_local_name();
                }
                else {
                        head = headoss.value;
                }
        }

        public double get_cost()
        {
                // The cost of a mastery unlock grows with the masteries already owned:
                // mastery_cost at level 0 for the current count, ignoring the stored cost.
                if (has_mastery) {
                        var count = GM.data.masteries.count;
                        return GM.parameters.mastery_cost(count, 0, Potential.cost_multiplyer);
                }
                if (has_ability) {
                        // Special-cost abilities scale the stored cost by a power of 5: with
                        // multiplier 2 and cost 10, the price is 25 × 10 = 250. Other abilities
                        // fall through to the later cases.
                        if (unlock_ability.is_special_cost()) {
                                return Mathf.Pow(5, GM.data.abilities.ability_cost_multiplier) * cost;
                        }
                }
                if (target_potential != null) {
                        var potential = GM.data.masteries.get_item(target_potential.tid);
                        // When the target mastery is owned, the stored cost becomes a multiplier
                        // on that mastery's cost at target_level; if it is not owned, the plain
                        // cost is returned.
                        if (potential != null) {
                                var mastery_index = potential.get_index();
                                return GM.parameters.mastery_cost(mastery_index, target_level, Potential.cost_multiplyer) * cost;
                        }
                }
                return cost;
        }

        public bool meets_the_equirements()
        {
                // Checks stop at the first failure; a learned skill or one not sold in the shop is
                // never eligible.
                if (GM.data.skills.has(tid) || !shop_skill) {
                        return false;
                }
                // requires_unlock skills also need an explicit unlock recorded in GM.data.skills.
                if (requires_unlock && !GM.data.skills.is_unlocked(this)) {
                        return false;
                }
                if (prev_perk != null && !GM.data.skills.has(prev_perk.tid)) {
                        return false;
                }
                if (target_potential != null) {
                        var target = GM.data.masteries.get_item(target_potential.tid);
                        // The target mastery must be owned and at required_level or above.
                        if (target == null || target.get_level() < required_level) {
                                return false;
                        }
                        if (is_shift) {
                                // Shift skills are refused when the target mastery sits at index 0
                                // or at 23 and above.
                                if (target.get_index() == 0 || target.get_index() >= 23) {
                                        return false;
                                }
                        }
                }
                for (var i = 0; i < requirements.data.Length; ++i) {
                        // Null predicate entries are skipped here; OnValidate logs them.
                        if (requirements.data[i] != null && !requirements.data[i].check()) {
                                return false;
                        }
                }
                return true;
        }

        public ParameterModifier[] get_modifiers()
        {
                return modifiers.data;
        }

        public AbilityModel get_ability ()
        {
                return unlock_ability;
        }

        public PotentialModel get_mastery()
        {
                return unlock_mastery;
        }

        /// <summary>
        /// Returns the built header, not headoss directly, building it first if needed.
        /// </summary>
        public override string get_local_name()
        {
                if (!description_built) {
                        build_description();
                }
                return head;
        }

        public string get_req()
        {
                if (!description_built) {
                        build_description();
                }
                return req;
        }

        /// <summary>
        /// An editor context-menu helper that maps target_level back to a MasteryLevel. Only 10,
        /// 50, 100, 150, 200, 250 and 300 match; any other value, 400 included, gives none.
        /// </summary>
        [ContextMenu("set 25")]
        void set_mastery_level_by_target()
        {
                if (target_level == 10) {
                        mastery_level = MasteryLevel.newbie;
                }
                else if (target_level == 50) {
                        mastery_level = MasteryLevel.student;
                }
                else if (target_level == 100) {
                        mastery_level = MasteryLevel.amateur;
                }
                else if (target_level == 150) {
                        mastery_level = MasteryLevel.scholar;
                }
                else if (target_level == 200) {
                        mastery_level = MasteryLevel.expert;
                }
                else if (target_level == 250) {
                        mastery_level = MasteryLevel.adept;
                }
                else if (target_level == 300) {
                        mastery_level = MasteryLevel.master;
                }
                else {
                        mastery_level = MasteryLevel.none;
                }
        }

        /// <summary>
        /// Runs in the editor on each change. For any chosen MasteryLevel it overwrites
        /// target_level, required_level and cost, so manual edits to those fields hold only while
        /// the level is none.
        /// </summary>
        void OnValidate()
        {
                // This value is written into every modifier tagged mastery for the eight named
                // levels.
                var mod_coef = 1.3;
                if (target_potential != null) {
                        if (mastery_level == MasteryLevel.newbie) {
                                target_level = 10;
                                required_level = 10;
                                // newbie, student and amateur cost 2, scholar and above cost 3,
                                // and every named level requires 10.
                                cost = 2;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.student) {
                                target_level = 50;
                                required_level = 10;
                                cost = 2;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.amateur) {
                                target_level = 100;
                                required_level = 10;
                                cost = 2;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.scholar) {
                                target_level = 150;
                                required_level = 10;
                                cost = 3;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.expert) {
                                target_level = 200;
                                required_level = 10;
                                cost = 3;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.adept) {
                                target_level = 250;
                                required_level = 10;
                                cost = 3;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.master) {
                                target_level = 300;
                                required_level = 10;
                                cost = 3;
                                set_mastery_mod(mod_coef);
                        }
                        else if (mastery_level == MasteryLevel.grand_master) {
                                target_level = 400;
                                required_level = 10;
                                cost = 3;
                                set_mastery_mod(mod_coef);
                        }
                        else {
                                // With no level chosen, a modifier tagged mastery_index turns this
                                // into a shift skill with cost 2 and target and required level 50.
                                for (var i = 0; i < modifiers.data.Length; ++i) {
                                        if (modifiers.data[i].get_tag() == "mastery_index") {
                                                cost = 2;
                                                target_level = 50;
                                                required_level = 50;
                                                is_shift = true;
                                        }
                                }
                        }
                }
                else {
                        // Without a target potential, no mastery level applies.
                        mastery_level = MasteryLevel.none;
                }

                for (var i = 0; i < requirements.data.Length; ++i) {
                        if (requirements.data[i] == null) {
                                Debug.LogError("error requirements null error at " + name);
                        }
                }
        }

        /// <summary>
        /// Sets the value of each modifier tagged mastery and leaves other tags untouched.
        /// </summary>
        void set_mastery_mod(double v)
        {
                for (var i = 0; i < modifiers.data.Length; ++i) {
                        if (modifiers.data[i].get_tag() == "mastery") {
                                modifiers.data[i].modifier.value = v;
                        }
                }
        }

        private void Reset()
        {
                mastery_level = MasteryLevel.none;
        }
}

/// <summary>
/// Concrete types for the requirements and modifiers arrays of SkillModel, each read through data.
/// </summary>
[System.Serializable]
public class PredicateInspectorData : ScriptableObjectArray<ParameterPredicate> { }

[System.Serializable]
public class ModifierInspectorData : ScriptableObjectArray<ParameterModifier> { }
