/*
 * Tests starting, playing, saving and continuing a game. A run is driven through GameRun: Play
 * loads gameplay, and play_until advances frames until a condition holds or a limit passes.
 * Continuing works by creating a new GameRun on an earlier run's save_dir, and the save round-trip
 * is checked by comparing GM.data serialized with JsonUtility. The last test reads localized
 * strings without starting gameplay.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static GameRun;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void new_game_starts_with_the_required_and_new_game_skills_and_the_weapon()
    {
        var game = new GameRun();
        Assert.Contains("/Play/label: Play", game.host.look());
        // Commands missing their argument are not executed; each adds one error line to run's
        // result.
        Assert.Equal("missing argument: wait\nmissing argument: click\n", game.run("wait", "click"));

        game.run("click /Play", "wait 1");

        Assert.True(Scenes.is_gameplay);
        Assert.True(GM.data.skills.has(model<SkillModel>("weapon_skill").tid));
        Assert.True(GM.data.skills.has(model<SkillModel>("first_mastery").tid));
        Assert.NotNull(GM.data.abilities.get_active(0));
        Assert.Contains("Level 1", game.host.look("/GUI"));
    }

    [Fact]
    public void fight_kills_monsters_for_gold_and_a_cleared_level_moves_on_with_a_save()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        var aim = GM.scene.aim;
        var finished_with_waves = false;
        // The listener records whether the level data counted the level as finished at the moment
        // the spawner reported it.
        GM.scene.spawner.on_level_finished.add(level => finished_with_waves = GM.level_data.level_finished);
        // Holding a toolbar button must not move the aim; only holding the field does.
        game.run("hold /GUI/Toolbar/Stats 1", "click /GUI/Stats/Close");
        Assert.Equal(aim, GM.scene.aim);
        game.run("hold /Field 1");
        Assert.NotEqual(aim, GM.scene.aim);

        var screens = "";
        // Screens are accumulated so the checks that follow can find floating texts and the
        // level-up message that appeared before the save.
        Assert.True(game.play_until(() => (screens += game.host.look()).Contains("Game saved"), 60));

        Assert.Equal(2, GM.current_level);
        Assert.True(GM.data.kills.get_value() > 0);
        Assert.True(GM.data.gold.get_value() > 0);
        Assert.Contains("/gold: +", screens);
        Assert.Contains("Level 2!", screens);
        Assert.True(PlayerPrefs.HasKey("save"));
        Assert.True(game.play_until(() => GM.current_level == 3, 90));
        Assert.True(finished_with_waves);
    }

    [Fact]
    public void a_critical_hit_takes_the_monster_hp()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        Assert.True(game.play_until(() => GM.scene.spawner.closest_monster != null, 10));
        var monster = GM.scene.spawner.closest_monster;
        var hp = monster.normalized_hp;

        // A critical hit with value 0.5 must lower the monster's normalized hp.
        GM.weapon_hit(monster.position, new Damage() { value = 0.5, critical = true }, monster);

        Assert.True(monster.normalized_hp < hp);
    }

    [Fact]
    public void continue_restores_the_saved_game()
    {
        var first = new GameRun();
        first.run("click /Play");
        Assert.True(first.play_until(() => GM.current_level == 2, 60));
        GM.session.save();
        var gold = GM.data.gold.get_value();

        // The second run shares the first run's save directory, so Play continues from the save.
        var second = new GameRun(first.save_dir);
        second.run("click /Play", "wait 1");

        Assert.True(Scenes.is_gameplay);
        Assert.Equal(2, GM.current_level);
        Assert.Equal(gold, GM.data.gold.get_value(), 6);
        Assert.Contains("Level 2", second.host.look("/GUI"));
    }

    [Fact]
    public void a_save_read_back_gives_the_same_json_and_a_corrupt_one_falls_back()
    {
        var game = new GameRun();
        game.run("click /Play");
        Assert.True(game.play_until(() => GM.current_level == 2, 60));
        // Load then save makes the saved data the current state, so a second load must yield
        // identical JSON.
        GM.session.load();
        GM.session.save();
        var saved = JsonUtility.ToJson(GM.data);

        GM.session.load();
        Assert.Equal(saved, JsonUtility.ToJson(GM.data));

        var gold = GM.data.gold.get_value();
        // Starting from an unreadable string keeps the current data instead of replacing it.
        GM.session.start("not a save");
        Assert.Equal(gold, GM.data.gold.get_value());
        Assert.Equal(2, GM.current_level);

        // A corrupt saved string makes a new run start over at level 1 while still reaching
        // gameplay.
        PlayerPrefs.SetString("save", "not a save");
        var broken = new GameRun(game.save_dir);
        broken.run("click /Play", "wait 1");
        Assert.True(Scenes.is_gameplay);
        Assert.Equal(1, GM.current_level);
    }

    [Fact]
    public void texts_come_from_the_english_data_and_a_missing_tag_says_so()
    {
        new GameRun();

        Assert.Equal("Play", LocalController.get_string("default", "play"));
        Assert.Equal("Tag is not defined", LocalController.get_string("default", "no_such_tag"));
    }
}
