/*
 * Tests of the debug-only control-key cheats and the bot, which toggle Debug.isDebugBuild and
 * restore it to false in a finally block so that later tests in the shared collection run as a
 * normal build. One test also checks that only the pref-clearing combination works without debug,
 * and another feeds fixed inputs to BalanceTest and reads back the figures it works out.
 */
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class CheatTests
{
    /// <summary>
    /// Escape skips the intro comic that starts after entering gameplay, and turning the tutorial
    /// off keeps its prompts from pausing play.
    /// </summary>
    static void skip_intro(GameRun game)
    {
        game.run("wait 1", "key Escape");
        Object.FindObjectOfType<TutorialManager>().enabled = false;
    }

    static GameRun play(bool debug)
    {
        // play(false) uses the same path to check that the cheat keys do nothing when this flag is
        // off.
        Debug.isDebugBuild = debug;
        var game = new GameRun();
        game.run("click /Play");
        skip_intro(game);
        return game;
    }

    [Fact]
    public void ctrl_keys_save_load_and_give_gold_kills_levels_items_heal_cooldowns_time_and_new_game()
    {
        try
        {
            var game = play(true);
            // Ctrl+S saves before Ctrl+K pushes the kill count past 100000, so the load on Ctrl+L
            // can be seen to bring it back below that.
            game.run("key LeftControl+S", "key LeftControl+K");
            Assert.True(GM.data.kills.get_value() >= 100000);
            game.run("key LeftControl+L");
            // Loading the save enters gameplay again, so the intro has to be skipped a second
            // time.
            skip_intro(game);
            Assert.True(GM.data.kills.get_value() < 100000);

            GM.learn_skill(model<SkillModel>("meteor_perk"));
            // Taking damage and casting meteor first give the heal and cooldown-reset keys
            // something to undo.
            GM.data.hp.take_damage(5);
            game.run("key Alpha2");
            Assert.False(GM.data.abilities.get_active(1).cooldown.is_ready);
            game.run("key LeftControl+Z", "key LeftControl+H", "key LeftControl+Q", "key LeftControl+N", "key Keypad2", "key LeftControl+M");
            Assert.True(GM.data.abilities.get_active(1).cooldown.is_ready);
            Assert.True(GM.data.hp.is_full);
            Assert.True(GM.data.gold.get_value() > 1e130);
            Assert.Equal(2, GM.current_level);
            Assert.Equal(10, GM.data.inventory.rubies_cuont);
            // A bat egg is used up before the next keys so that the pet level can be checked as
            // above 0 afterwards.
            GM.data.inventory.consume_item(GM.data.inventory.get_item(model<ConsumableModel>("bat_egg").tid));
            game.run("key LeftControl+Space", "key LeftControl+C", "key LeftControl+E", "key LeftControl+R", "key LeftControl+A");
            Assert.True(GM.data.pets.get_level() > 0);
            Assert.Equal(999, GM.data.inventory.emerald_count);
            foreach (var drop in new[] { "chest", "emerald", "raw_ruby", "bag" })
            {
                Assert.NotNull(Engine.Find("/" + drop + "(Clone)"));
            }

            game.run("key LeftControl+T");
            Assert.Equal(20, Time.timeScale);
            // A second Ctrl+T turns the 20x speed back off before Ctrl+Backspace starts a new
            // game, which resets gold to 0 and the level to 1.
            game.run("key LeftControl+T", "key LeftControl+Backspace");
            skip_intro(game);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, GM.data.gold.get_value());
            Assert.Equal(1, GM.current_level);
            game.run("key LeftControl+P", "wait 1");
            Assert.True(Scenes.is_outside);
        }
        finally
        {
            Debug.isDebugBuild = false;
        }
    }

    [Fact]
    public void the_bot_equips_sells_buys_picks_up_uses_abilities_and_moves_on_by_itself()
    {
        try
        {
            // The flag is set before the run boots, as in play(true).
            Debug.isDebugBuild = true;
            var game = new GameRun();
            game.run("click /Play", "wait 1", "key Escape");
            // play_until clicks through the mastery and perk prompts until the tutorial has
            // reached step 2.
            Assert.True(game.play_until(() => GM.data.tutorial_index >= 2, 30));
            var razor = new Equipment(model<EquipmentModel>("razor"), 1, 7);
            GM.add_item(razor);
            GM.add_item(new Equipment(model<EquipmentModel>("demo_weapon"), 1, 7));
            var skills = GM.data.skills.count;
            var level = GM.current_level;

            game.run("key LeftControl+B");
            // Ctrl+B starts the bot at 5x speed. Right away it has equipped the razor as the
            // weapon and left only one unequipped item.
            Assert.Equal(5, Time.timeScale);
            Assert.Equal(InventorySave.weapon_slot, razor.slot);
            Assert.Equal(1, GM.data.inventory.equipment_count);
            // Up to 30 s of play lets the bot cast an ability, learn more than 3 skills and move
            // past at least 5 levels.
            Assert.True(game.wait_until(() => GM.data.abilities.get_active(1)?.get_uses() > 0, 30));
            Assert.True(GM.data.skills.count > skills + 3);
            Assert.True(GM.data.mastery_level.get_value() > 10);
            Assert.True(GM.data.coins.get_value() > 10);
            Assert.True(GM.current_level > level + 5);

            game.run("key LeftControl+B");
            Assert.Equal(1, Time.timeScale);
            // Stopping the bot brings back normal speed and turns saving on again.
            Assert.True(GameSession.save_enabled);
        }
        finally
        {
            Debug.isDebugBuild = false;
        }
    }

    [Fact]
    public void without_debug_the_cheats_do_nothing_but_ctrl_0_9_clears_the_prefs()
    {
        var game = play(false);
        // Saving first creates the "save" pref, so its removal can be seen at the end.
        GM.session.save();
        game.run("key LeftControl+Q", "key LeftControl+N", "key LeftControl+B", "key Keypad1");
        Assert.True(GM.data.gold.get_value() < 100);
        Assert.Equal(1, GM.current_level);
        Assert.False(Object.FindObjectOfType<Bot>().enabled);
        Assert.True(PlayerPrefs.HasKey("save"));
        // Pressing Ctrl with 0 and 9 together deletes the save prefs even in a non-debug build.
        game.run("key LeftControl+Alpha0+Alpha9");
        Assert.False(PlayerPrefs.HasKey("save"));
    }

    [Fact]
    public void balance_test_works_out_the_figures_of_a_level_when_validated()
    {
        // Creating the run only boots the game, so BalanceTest has the data it reads.
        new GameRun();
        var balance = new GameObject("balance").AddComponent<BalanceTest>();
        balance.level = 20;
        balance.monster_count = 10;
        balance.ability_base_cost = 500;
        balance.ability_power_base = 5;
        balance.ability_count = 2;
        balance.m_base_cost = 100;
        balance.m_level = 2;
        balance.ruby_level = 55;
        balance.pet_level = 3;
        balance.actual_level = 150;
        // Sending OnValidate runs the same calculation that a change in the inspector triggers,
        // and it fills the output fields checked below.
        Engine.SendMessage(balance.gameObject, "OnValidate");

        // Large values come back as formatted strings with a K suffix and three significant
        // digits.
        Assert.Equal("6.67K", balance.monster_hp);
        Assert.Equal("951", balance.coin_value);
        Assert.Equal("9.51K", balance.monster_gold);
        Assert.Equal(12500, balance.ability_cost);
        Assert.Equal(132.25, balance.m_price, 9);
        Assert.InRange(balance.ruby_count, 1, 5);
        Assert.Equal(18, balance.pet_xp);
        Assert.Equal(18, balance.pet_xp_sum);
        Assert.Equal(90, balance.level_to_pull);
    }
}
