/*
 * Keeps the list of skills that can be bought but are not yet learned, ordered by cost, plus the
 * subset that unlock a mastery, and raises on_skills_changed when they change. rebuild must run
 * first. It subscribes to skill learning, seeds the lists, and parks unearned achievements and
 * not-yet-eligible skills in pending lists. Update then polls those lists a few entries per frame
 * during gameplay, unlocking achievements and revealing skills as their requirements are met.
 * on_skill_learned drops learned skills from the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelFilter : MonoBehaviour
{
        public readonly List<SkillModel> skills = new List<SkillModel>();
        public readonly List<SkillModel> masteries = new List<SkillModel>();
        public readonly EventDispatcher on_skills_changed = new EventDispatcher();

        private List<AchievmentModel> achievments;
        private List<SkillModel> hidden_skills;
        private int achiement_iterator;
        private int skill_iterator;
        private bool is_built = false;

        /// <summary>
        /// This is how many entries of each pending list Update checks per frame.
        /// </summary>
        [SerializeField] int check_number = 1;

        private void OnDestroy()
        {
                GM.data.skills.on_item_added.remove(on_skill_learned);
        }

        void Update()
        {
                // The pending lists are null until rebuild has run, so nothing is polled before
                // that.
                if (!is_built) return;
                if (!Scenes.is_gameplay) return;

                var achievments_count = check_number;
                // This is a round-robin scan: with check_number 1 and four pending achievements,
                // each one is checked once every four frames. The iterator wraps to 0 past the
                // end, and after a RemoveAt it already points at the next entry, so it only
                // advances when nothing was removed.
                while (achievments_count > 0 && achievments.Count > 0) {
                        if (achiement_iterator >= achievments.Count) {
                                achiement_iterator = 0;
                        }
                        if (GM.data.achievements.has(achievments[achiement_iterator].tid)) {
                                achievments.RemoveAt(achiement_iterator);
                        }
                        else if (achievments[achiement_iterator].meets_the_equirements()) {
                                GM.unlock_achievment(achievments[achiement_iterator]);
                                achievments.RemoveAt(achiement_iterator);
                        }
                        else {
                                achiement_iterator ++;
                        }
                        achievments_count --;
                }

                var skills_count = check_number;
                // The same round-robin scan runs over skills whose requirements were not met at
                // rebuild time.
                while (skills_count > 0 && hidden_skills.Count > 0) {
                        if (skill_iterator >= hidden_skills.Count) {
                                skill_iterator = 0;
                        }
                        if (GM.data.skills.has(hidden_skills[skill_iterator].tid)) {
                                hidden_skills.RemoveAt(skill_iterator);
                        }
                        else if (hidden_skills[skill_iterator].meets_the_equirements()) {
                                // unlock_skill reads hidden_skills[skill_iterator] for its
                                // message, so the entry must still be in the list here; it is
                                // removed only afterwards.
                                unlock_skill(hidden_skills[skill_iterator], true);
                                hidden_skills.RemoveAt(skill_iterator);
                        }
                        else {
                                skill_iterator ++;
                        }
                        skills_count --;
                }
        }

        /// <summary>
        /// Inserts the model before the first skill with a strictly higher cost, so equal costs
        /// keep arrival order: costs 2,3,3,5 plus a new 3 gives 2,3,3,3,5. A model costing more
        /// than every entry, or an empty list, falls through to Add.
        /// </summary>
        void unlock_skill(SkillModel model, bool dispatch_message)
        {
                var inserted = false;
                for (var i = 0; i < skills.Count && !inserted; ++i) {
                        if (model.get_cost() < skills[i].get_cost()) {
                                skills.Insert(i, model);
                                inserted = true;
                        }
                }
                if (model.has_mastery) { masteries.Add(model); }
                if (!inserted) { skills.Add(model); }
                // rebuild passes false, so seeding the lists shows no unlock messages or change
                // events.
                if (dispatch_message) {
                        GM.scene.gui.show_message(MessageQueue.Type.skill_unlocked,
                                                  hidden_skills[skill_iterator].tid);
                        on_skills_changed.dispatch();
                }
        }

        /// <summary>
        /// Reorders skills ascending by current get_cost. Costs can move after insertion, since a
        /// mastery skill's cost follows GM.data.masteries.count.
        /// </summary>
        public void sort_skills()
        {
                for (var i = 0; i < skills.Count - 1; ++i) {
                        for (var j = i + 1; j < skills.Count; ++j) {
                                if (skills[i].get_cost() > skills[j].get_cost()) {
                                        var sw = skills[i];
                                        skills[i] = skills[j];
                                        skills[j] = sw;
                                }
                        }
                }
        }

        public void rebuild()
        {
                GM.data.skills.on_item_added.add(on_skill_learned);

                skills.Clear();
                masteries.Clear();

                if (achievments == null) {
                        achievments = new List<AchievmentModel>(GM.models.achievments.count);
                }
                else {
                        achievments.Clear();
                }
                // Achievements are looked up by id, so an id already recorded in
                // GM.data.achievements is left out.
                for (var id = 0; id < GM.models.achievments.count; ++id) {
                        if (!GM.data.achievements.has(id)) {
                                achievments.Add(GM.models.achievments[id]);
                        }
                }

                if (hidden_skills == null) {
                        hidden_skills = new List<SkillModel>(GM.models.skills.count);
                }
                else {
                        hidden_skills.Clear();
                }
                // Each skill not yet learned is either unlocked now, without a message, or parked
                // in hidden_skills for Update to recheck.
                for (var id = 0; id < GM.models.skills.count; ++id) {
                        if (!GM.data.skills.has(id)) {
                                var model = GM.models.skills[id];
                                if (model.meets_the_equirements()) {
                                        unlock_skill(model, false);
                                }
                                else {
                                        hidden_skills.Add(model);
                                }
                        }
                }

                is_built = true;
        }

        /// <summary>
        /// Removes the learned skill from skills by tid and, for a mastery skill, from masteries.
        /// It raises on_skills_changed only if the skill was found in skills.
        /// </summary>
        void on_skill_learned(Skill skill)
        {
                var removed = false;
                for (var i = 0; i < skills.Count && !removed; ++i) {
                        if (skills[i].tid == skill.model.tid) {
                                skills.RemoveAt(i);
                                removed = true;
                        }
                }
                if (skill.model.has_mastery) {
                        for (var i = 0; i < masteries.Count; ++i) {
                                if (masteries[i].tid == skill.model.tid) {
                                        masteries.RemoveAt(i);
                                        break;
                                }
                        }
                }
                if (removed) {
                        on_skills_changed.dispatch();
                }
        }

        void OnValidate()
        {
                // A zero or negative value would stop Update from checking anything.
                if (check_number < 1) {
                        check_number = 1;
                }
        }
}
