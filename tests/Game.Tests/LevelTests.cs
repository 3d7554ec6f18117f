/*
 * Tests of death, boss levels, hits at the screen edge, the levels window, offline income and
 * stats, each driving a GameRun. Several tests reopen the same save directory with a new GameRun
 * to check what survives a continue. move_save_time moves the stored save time back, so the next
 * continue sees hours away.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class LevelTests
{
    static void move_save_time(double hours)
    {
        // The stored "save" pref is decoded into JSON, then the private save_time field is read
        // through reflection to find its exact text.
        var json = Services.save_api.deserialize(PlayerPrefs.GetString("save", ""));
        var save = JsonUtility.FromJson<PlayerSave>(json);
        var time = (string)typeof(PlayerSave).GetField("save_time", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(save);
        // Replacing that text with a time that many hours ago changes every copy of the same
        // string in the JSON. The invariant culture keeps the format the same on any machine.
        json = json.Replace(time, DateTime.Now.AddHours(-hours).ToString(CultureInfo.InvariantCulture));
        // The edited JSON is encrypted and Base64-encoded again into the same pref, so the next
        // continue reads it like a normal save.
        PlayerPrefs.SetString("save", Convert.ToBase64String(Encoding.UTF8.GetBytes(Encryptor.crypt(json, "idle"))));
    }

    [Fact]
    public void death_fades_in_drops_a_level_heals_saves_and_play_goes_on()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        GM.change_level(3);
        GM.data.config.next_wave_mode();
        // Clearing the prefs first means the save found after death must have been written by the
        // death itself.
        PlayerPrefs.DeleteAll();
        GM.hit_hero(null, 10);
        game.run("click /GUI/PlayerHp");
        Assert.Contains("40/50", game.host.look("/GUI/PlayerHp"));
        // 10 damage out of 50 hp leaves 40/50, and the bar's x scale is 40/50 = 0.8.
        Assert.Equal(0.8f, Engine.Find("/GUI/PlayerHp/bar").transform.localScale.x, 3);

        GM.hit_hero(null, 1e9f);
        game.run("click /GUI/Toolbar/Levels");
        Assert.True(Engine.Find("/GUI/Death").activeSelf);
        Assert.True(GM.scene.wolf.is_dead);
        // The 4 s wait covers the death fade. The hero then comes back one level lower, at full
        // hp, with one death counted and the difficulty reset to 0.
        game.run("wait 4");

        Assert.False(Engine.Find("/GUI/Death").activeSelf);
        Assert.False(GM.scene.wolf.is_dead);
        Assert.Equal(2, GM.current_level);
        Assert.Equal(1, GM.data.hp.normalized);
        game.run("click /GUI/PlayerHp");
        Assert.Contains("50/50", game.host.look("/GUI/PlayerHp"));
        Assert.Equal(1f, Engine.Find("/GUI/PlayerHp/bar").transform.localScale.x);
        Assert.Equal(1, GM.data.deaths.get_value());
        Assert.Equal(0, GM.data.config.get_difficulty());
        Assert.True(PlayerPrefs.HasKey("save"));
        Assert.Contains("Level 2!", game.host.look("/GUI/LevelUp"));
        game.run("click /GUI/Toolbar/Levels");
        Assert.DoesNotContain("Level 1", game.host.look("/GUI/Levels"));
    }

    [Fact]
    public void a_boss_level_reached_by_a_level_change_or_a_continue_brings_its_boss_from_past_the_right_edge()
    {
        var first = new GameRun();
        first.run("click /Play", "wait 1");
        GM.change_level(10);
        // Changing to level 10 spawns a boss.
        Assert.Contains(GM.scene.spawner.get_monsters(), m => m.monster_is_boss);
        GM.session.save();

        var second = new GameRun(first.save_dir);
        second.run("click /Play", "wait 1");
        var boss = GM.scene.spawner.get_monsters().Find(m => m.monster_is_boss);
        // After a continue onto a boss level, the boss starts past the right edge of the scene
        // bounds.
        Assert.True(boss.position.x > GM.scene.bounds.max.x);
    }

    [Fact]
    public void a_dagger_that_hits_a_slug_entering_past_the_right_edge_counts_as_a_hit()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        UnityEngine.Object.FindObjectOfType<TutorialManager>().enabled = false;
        GM.change_level(1);
        // The slug starts 0.41 past the right edge and is stunned for 20 s, so it stays outside
        // while the hero attacks.
        var slug = GM.scene.spawner.spawn(Resources.Load<Unit>("prefabs/monsters/slug"), new Vector3(GM.scene.bounds.max.x + 0.41f, -2.9f, 0));
        slug.take_damage(new Damage { stun_time = 20 });
        // The loop steps one frame at a time, up to 450 frames, and stops at the first frame the
        // slug loses hp.
        for (int i = 0; i < 450 && slug.normalized_hp == 1; i++)
        {
            game.host.frames(1);
        }
        Assert.True(slug.normalized_hp < 1);
        Assert.True(GM.data.consecutive_hits.get_value() > 0);
    }

    [Fact]
    public void levels_window_repeats_the_level_offers_the_next_one_only_when_done_and_difficulty_follows_its_modes()
    {
        var game = new GameRun();
        // AutoLevel turns on level repeat, which hides the Next button.
        game.run("click /Play", "wait 1", "click /GUI/Toolbar/Levels", "click /GUI/Levels/AutoLevel");
        Assert.True(GM.data.config.repeat_level);
        Assert.False(Engine.Find("/GUI/Levels/Next").activeSelf);

        Assert.True(game.play_until(() => GM.scene.spawner.level_complete, 40));
        // With repeat on, finishing the level keeps the player on level 1 but offers the next
        // level.
        Assert.Equal(1, GM.current_level);
        Assert.Contains("Next level", game.host.look("/GUI/Levels"));

        GM.learn_skill(model<SkillModel>("hard_hunt"));
        var gold = Numbers.coin_value();
        game.run("click /GUI/Levels/Difficulty", "click /GUI/Levels/Difficulty");
        Assert.Equal(2, GM.data.config.get_difficulty());
        Assert.Equal(GM.parameters.wave_speed[2], GM.data.config.get_spawn_speed());
        Assert.Equal(GM.parameters.monster_speed[2], GM.data.config.get_monster_speed());
        // Hard difficulty doubles the part of the coin value above 1. For example, a value of 3
        // becomes (3 − 1) × 2 + 1 = 5.
        Assert.Equal((gold - 1) * 2 + 1, Numbers.coin_value(), 6);
        Assert.Contains("Now: Hard", game.host.look("/UI/Tooltip"));

        // Each DifficultyReset click moves to the next reset mode. After two clicks, difficulty
        // resets on death but not on a level change.
        game.run("click /GUI/Levels/DifficultyReset", "click /GUI/Levels/DifficultyReset");
        Assert.True(GM.data.config.reset_difficulty_on_death());
        Assert.False(GM.data.config.reset_difficulty_on_level());
        // A third click gives a mode that resets difficulty on a level change, shown when Next
        // sets it back to 0.
        game.run("click /GUI/Levels/DifficultyReset", "click /GUI/Levels/Next");
        Assert.Equal(2, GM.current_level);
        Assert.Equal(0, GM.data.config.get_difficulty());
        Assert.False(Engine.Find("/GUI/Levels/Next").activeSelf);

        // One more Difficulty click and a DifficultyReset click reach the reset-all mode.
        // RepeatLevel then turns repeat off, so a completed level moves on to level 3 and resets
        // difficulty.
        game.run("click /GUI/Levels/Difficulty", "click /GUI/Levels/DifficultyReset", "click /GUI/Levels/Close", "click /GUI/RepeatLevel");
        Assert.False(GM.data.config.repeat_level);
        Assert.Equal(PlayerConfig.diff_reset_all, GM.data.config.get_diff_reset_mode());
        GM.scene.spawner.on_level_complete();
        Assert.Equal(3, GM.current_level);
        Assert.Equal(0, GM.data.config.get_difficulty());
    }

    [Fact]
    public void offline_income_is_granted_once_on_continue_with_the_perk_and_capped()
    {
        var first = new GameRun();
        first.run("click /Play", "wait 1");
        GM.session.save();
        move_save_time(10);

        var second = new GameRun(first.save_dir);
        second.run("click /Play", "wait 1");
        // Without the offline perks, 10 h away gives no offline loot panel.
        Assert.False(Engine.Find("/GUI/OfflineLoot").activeSelf);
        GM.learn_skill(model<SkillModel>("offline_unlock"));
        GM.learn_skill(model<SkillModel>("offline_topaz"));
        GM.session.save();
        var gold = GM.data.gold.get_value();
        move_save_time(10);

        var third = new GameRun(first.save_dir);
        third.run("click /Play", "wait 1");
        var screen = third.host.look("/GUI/OfflineLoot");
        Assert.Contains("You were away for", screen);
        Assert.Contains("/GUI/OfflineLoot/Icons/Icon0/count_field", screen);
        // offline_loot is cleared once the income has been granted, so the same income is not paid
        // again.
        Assert.Null(GM.data.offline_loot);
        Assert.True(GM.data.gold.get_value() > gold);
        // The gain must stay within 4 h at 0.2 level-1 coin values per second, with a 0.1% margin,
        // even though 10 h passed.
        Assert.True(GM.data.gold.get_value() - gold <= 4 * 3600 * 0.2 * Numbers.coin_value(1) * 1.001);
        third.run("click /GUI/OfflineLoot/Close");
        Assert.False(Engine.Find("/GUI/OfflineLoot").activeSelf);

        // With damage set to 0, 100 h away is still recorded in full as 360000 s, but no gold
        // comes of it.
        GM.data.damage.set_value(0);
        GM.data.level.set_value(3);
        GM.data.calculate_offline_income(DateTime.Now.AddHours(-100));
        Assert.Equal(100 * 3600, GM.data.offline_loot.time, 0);
        Assert.Equal(0, GM.data.offline_loot.gold);
    }

    [Fact]
    public void stats_show_this_run_then_totals_after_a_reset_and_the_bestiary_needs_the_book()
    {
        var game = new GameRun();
        game.run("click /Play");
        Assert.True(game.wait_until(() => GM.data.kills.get_value() > 0, 30));
        game.run("click /GUI/Toolbar/Stats");
        var screen = game.host.look("/GUI/Stats");
        // The stats show a nonzero kill count and a play time other than 00, only for this run.
        Assert.Matches(@"Kills\n[^\n]*value_field: [1-9]", screen);
        Assert.DoesNotMatch(@"Playtime\n[^\n]*value_field: 00\n", screen);
        Assert.Contains("This run", screen);
        Assert.DoesNotContain("Total", screen);
        Assert.False(Engine.Find("/GUI/Stats/Tabs/Bestiary").activeSelf);

        var slug = GM.monsters[0].info.identifier;
        var slugs = GM.data.monsters.kill_count(slug);
        Assert.True(slugs > 0);
        // A slug boss killed in one hit adds to the kill count of the same identifier as the plain
        // slug.
        var boss = GM.scene.spawner.spawn(Resources.Load<Unit>("prefabs/monsters/slug_boss"), new Vector3(4, -2.7f, 0));
        boss.take_damage(GM.get_damage(1e12));
        Assert.Equal(slugs + 1, GM.data.monsters.kill_count(slug));
        // The bestiary item makes the Bestiary tab show. The window is closed and opened again to
        // pick this up.
        GM.add_item(model<ConsumableModel>("bestiary"));
        game.run("click /GUI/Stats/Close", "click /GUI/Toolbar/Stats", "click /GUI/Stats/Tabs/Bestiary");
        game.run("click /GUI/Stats/Bestiary/List/Row/Icon1");
        // Icon1 shows no kill line, while Icon0, the slug, shows its kills, hp and damage.
        Assert.DoesNotContain("kills: ", game.host.look("/GUI/Stats/Bestiary"));
        game.run("click /GUI/Stats/Bestiary/List/Row/Icon0");
        screen = game.host.look("/GUI/Stats/Bestiary/Info");
        Assert.Contains("kills: " + GM.data.monsters.kill_count(slug), screen);
        Assert.Contains("hp: ", screen);
        Assert.Contains("damage: ", screen);

        // After a soft reset, the stats offer a Total tab that counts soft resets.
        GM.data.soft_reset();
        Scenes.load_gameplay();
        game.run("wait 1", "click /GUI/Toolbar/Stats", "click /GUI/Stats/Tabs/Total");
        Assert.Contains("Soft resets", game.host.look("/GUI/Stats"));
    }
}
