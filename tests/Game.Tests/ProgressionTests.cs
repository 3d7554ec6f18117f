/*
 * Drives the progression screens through scripted clicks, waits and screen reads, and checks the
 * shared game state that these actions change. Each test starts a fresh run with play(). It then
 * sets gold or kills directly on GM.data so that a purchase or an unlock becomes possible. Next it
 * clicks through the mastery grid, the perk grid, the perk window or the achievements window.
 * Finally it asserts on levels, gold, modifiers and what game.host.look prints for a path. GM and
 * its data are static, so the collection attribute keeps these tests from running alongside other
 * tests in the "game" collection.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class ProgressionTests
{
    /// <summary>
    /// Grid children keep Unity's "(Clone)" suffix; the bare path clicks the first clone, and
    /// appending "[1]" picks the next one.
    /// </summary>
    const string mastery = "/GUI/Bottom/Masteries/grid/mastery_button(Clone)";
    const string perk = "/GUI/Bottom/Skills/grid/skill_button(Clone)";

    /// <summary>
    /// Every test needs gameplay running, so this presses Play and waits one second for the scene
    /// to load.
    /// </summary>
    static GameRun play()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        return game;
    }

    [Fact]
    public void a_mastery_button_levels_the_mastery_for_its_cost_and_the_plus_slot_opens_the_masteries_tab()
    {
        var game = play();
        var might = GM.data.masteries.get_by_index(0);
        // The first mastery level costs 5, so 1000 gold leaves 995 after one click.
        GM.data.gold.change_value(1000);
        var damage = GM.data.damage.get_value();
        game.run("wait 0.5");
        Assert.Contains("Click the mastery to level it up", game.host.look("/GUI/Tutorials"));
        game.run("click " + mastery, "wait 0.1");
        Assert.Equal(1, might.get_level());
        Assert.Equal(995, GM.data.gold.get_value());
        Assert.True(GM.data.damage.get_value() > damage);
        Assert.Contains("mastery_button(Clone)/level: 1", game.host.look("/GUI/Bottom"));
        Assert.DoesNotContain("Click the mastery", game.host.look("/GUI"));
        // might_novice only enters the filtered skills once Might reaches level 10, which the next
        // block reaches.
        Assert.DoesNotContain(model<SkillModel>("might_novice"), GM.model_filter.skills);

        // The count button changes how many levels one click buys; after it, one click takes Might
        // from 1 to 11 and prints "+10".
        game.run("click /GUI/Bottom/Masteries/count", "click " + mastery, "wait 0.1");
        Assert.Equal(11, might.get_level());
        // The expected gold is recomputed from the cost formula for levels 1 through 11 at growth
        // 1.15, so it tracks any change to that formula.
        Assert.Equal(995 - GM.parameters.mastery_cost(0, 1, 11, 1.15), GM.data.gold.get_value(), 6);
        Assert.Matches(@"/message(\[\d+\])?: \+10", game.host.look());
        Assert.Contains(model<SkillModel>("might_novice"), GM.model_filter.skills);

        // The second mastery slot is the plus slot; it opens the perk window offering two mastery
        // choices instead of levelling anything.
        game.run("click " + mastery + "[1]");
        Assert.True(GM.scene.gui.perk_window.gameObject.activeSelf);
        Assert.Equal(2, GM.scene.gui.perk_window.icon_count);
        game.run("click /GUI/Perks/list/row0/i0", "wait 0.1");
        Assert.Equal(2, GM.data.masteries.count);
        game.run("click /GUI/Perks/trees/might", "click /GUI/MasteryTree/icons/t0");
        Assert.Contains("Might Novice", game.host.look("/UI/Tooltip"));
        Assert.Contains("Might level 10", game.host.look("/UI/Tooltip"));
        // Only the first tree node has its level-10 requirement met, so the second node stays
        // hidden.
        Assert.False(Engine.Find("/GUI/MasteryTree/icons/t1").activeSelf);
    }

    [Fact]
    public void a_perk_is_bought_with_gold_applies_its_modifiers_and_opens_the_next_perk()
    {
        var game = play();
        // Starting from 20 gold, one mastery level and the sharp_claws perk leave exactly 5
        // behind.
        GM.data.gold.change_value(20);
        game.run("wait 0.5", "click " + mastery, "wait 0.5");
        Assert.Contains("Click the perk to learn it", game.host.look("/GUI/Tutorials"));
        Assert.DoesNotContain(model<SkillModel>("keen_eye"), GM.model_filter.skills);
        var damage = GM.damage_modifier.value;
        game.run("click " + perk, "wait 0.1");

        Assert.True(GM.data.skills.has(model<SkillModel>("sharp_claws").tid));
        Assert.Equal(5, GM.data.gold.get_value());
        // sharp_claws multiplies the damage modifier by 1.5, and the check compares to six decimal
        // places.
        Assert.Equal(damage * 1.5, GM.damage_modifier.value, 6);
        Assert.Equal(2, GM.data.tutorial_index);

        // Ten kills meet the keen_eye requirement, which also needs sharp_claws, so keen_eye now
        // shows in the perk list.
        GM.data.kills.change_value(10);
        game.run("wait 0.5", "click /GUI/Bottom/Skills/grid/open");
        // The perk order in the first row is not fixed, so this finds which of the first three
        // icons shows keen_eye.
        var keen_eye = "/GUI/Perks/list/row0/i" + Enumerable.Range(0, 3).First(i => GM.scene.gui.perk_window.get_skill_to_show(i) == model<SkillModel>("keen_eye").tid);
        // With 5 gold this click only shows the tooltip; keen_eye is bought by the later click
        // after 100 gold is added.
        game.run("click " + keen_eye);
        Assert.Contains("Keen Eye", game.host.look("/UI/Tooltip"));
        Assert.False(GM.data.skills.has(model<SkillModel>("keen_eye").tid));

        GM.data.gold.change_value(100);
        var crit = GM.crit_chance.value;
        game.run("wait 0.1", "click " + keen_eye, "wait 0.1");
        Assert.True(GM.data.skills.has(model<SkillModel>("keen_eye").tid));
        Assert.Equal(crit + 0.1, GM.crit_chance.value, 6);
        game.run("click /GUI/Perks/tabs/owned");
        var window = GM.scene.gui.perk_window;
        Assert.Contains(model<SkillModel>("keen_eye").tid, Enumerable.Range(0, window.icon_count).Select(window.get_skill_to_show));
    }

    [Fact]
    public void achievements_unlock_by_their_requirements_and_the_window_lists_them()
    {
        var game = play();
        var first_blood = model<AchievmentModel>("first_blood");
        var damage = GM.achievment_damage.value;
        // Three kills meet first_blood's requirement; unlocking it adds one glory and raises the
        // achievement damage by 0.05.
        GM.data.kills.change_value(3);
        game.run("wait 0.5");

        Assert.True(GM.data.achievements.has(first_blood.tid));
        Assert.Equal(1, GM.data.achievements.glory);
        Assert.Equal(damage + 0.05, GM.achievment_damage.value, 6);
        Assert.Contains("First Blood", game.host.look("/GUI/Messages"));

        game.run("click /GUI/Toolbar/Achievments");
        var window = Object.FindObjectOfType<AchievmentsWindow>();
        Assert.Contains(first_blood, window.models);
        // Mode 1 swaps the list from unlocked to still-locked achievements, so first_blood leaves
        // the list and savings joins it.
        window.set_mode(1);
        Assert.DoesNotContain(first_blood, window.models);
        Assert.Contains(GM.models.get_model("savings"), window.models);
        // Because the icon order is unknown, each of the first three icons is clicked and its
        // output plus tooltip is added to one string that is then searched.
        var tips = string.Concat(new[] { "i0", "i1", "i2" }.Select(i => game.run("click /GUI/Achievments/list/row0/" + i) + game.host.look("/UI/Tooltip")));
        Assert.Contains("Savings", tips);
        Assert.Contains("Have 50 gold", tips);
    }

    [Fact]
    public void nothing_is_bought_without_the_gold_and_unmet_requirements_hide_a_perk()
    {
        var game = play();
        var skills = GM.data.skills.count;
        var might = GM.data.masteries.get_by_index(0);
        // Four gold is below the cost of both the perk and the mastery, so both clicks must leave
        // everything unchanged.
        GM.data.gold.change_value(4);
        game.run("click " + perk, "click " + mastery, "wait 0.1");
        Assert.Equal(0, might.get_level());
        Assert.Equal(4, GM.data.gold.get_value());
        Assert.Equal(skills, GM.data.skills.count);

        // In mastery mode 4, one level_up_mastery call buys as many levels as the gold covers, so
        // afterward the affordable count is 0.
        GM.data.config.set_mastery_mode(4);
        GM.data.gold.change_value(1000 - 4);
        Assert.True(GM.level_up_mastery(0));
        Assert.Equal(0, GM.parameters.mastery_max_count(0, might.get_level(), 1.15));
        Assert.True(might.get_level() > 20);

        // keen_eye needs both sharp_claws and ten kills; the two checks after this show that each
        // alone is not enough.
        Assert.False(model<SkillModel>("keen_eye").meets_the_equirements());
        GM.learn_skill(model<SkillModel>("sharp_claws"));
        Assert.False(model<SkillModel>("keen_eye").meets_the_equirements());
        GM.data.kills.change_value(10);
        Assert.True(model<SkillModel>("keen_eye").meets_the_equirements());

        // These two skills add masteries that show up first at level 1, pushing Might out of view
        // until the grid is scrolled back.
        GM.learn_skill(model<SkillModel>("second_mastery"));
        GM.learn_skill(model<SkillModel>("fury_mastery"));
        game.run("wait 0.1");
        Assert.Contains("level: 1", game.host.look("/GUI/Bottom"));
        game.run("scroll -1", "wait 0.1");
        Assert.Contains("level: " + might.get_level(), game.host.look("/GUI/Bottom"));
    }
}
