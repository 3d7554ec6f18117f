/*
 * Covers the settings window and what it persists. The tests open it during gameplay and click its
 * toggles and buttons, then check the audio arrays, the config flags and the save files. Several
 * tests begin a second GameRun on the same save_dir to prove that a setting or save carries across
 * a restart. Tests that change process-wide state, such as the current culture, the main layer's
 * pause or the error stream, put it back in a finally block so that later tests in the "game"
 * collection still see defaults.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SettingsTests
{
    static GameRun open_settings()
    {
        var game = new GameRun();
        // Escape comes before the toolbar click, and the Settings button is reached through the
        // toolbar.
        game.run("click /Play", "wait 1", "key Escape", "click /GUI/Toolbar/Settings");
        return game;
    }

    /// <summary>
    /// Music plays through the AudioSource on /GM/source, so its volume shows whether music is
    /// muted.
    /// </summary>
    static AudioSource music => Engine.Find("/GM/source").GetComponent<AudioSource>();

    [Fact]
    public void settings_toggles_switch_and_are_kept_through_save_and_continue()
    {
        var game = open_settings();
        Assert.Contains("Hard reset: click 3x", game.host.look("/GUI/Settings"));

        // Each toggle click prints its new state in the tooltip, which the next assertion reads.
        game.run("click /GUI/Settings/Toggles/Music");
        Assert.Contains("Music: off", game.host.look("/UI/Tooltip"));
        game.run("click /GUI/Settings/Toggles/Sounds");
        Assert.Contains("Sounds: special only", game.host.look("/UI/Tooltip"));
        game.run("click /GUI/Settings/Toggles/DamageText", "click /GUI/Settings/Toggles/GoldText", "click /GUI/Settings/Toggles/MonsterHp");
        Assert.Contains("Monster HP numbers: shown", game.host.look("/UI/Tooltip"));
        game.run("click /GUI/Settings/Save", "wait 0.2");
        Assert.Contains("Game saved", game.host.look("/GUI/Messages"));

        // A second run on the same save directory reads that save; before Play the toggles still
        // hold the earlier values, and Play loads the saved ones.
        var next = new GameRun(game.save_dir);
        Assert.True(AudioSet.audio_toggles[1]);
        next.run("click /Play", "wait 1");
        // The toggles are sounds, music and special sounds: music is off, and "special only" keeps
        // only the third flag.
        Assert.Equal(new[] { false, false, true }, AudioSet.audio_toggles);
        Assert.True(music.volume < 0.001f);
        Assert.False(GM.data.config.show_damage_text);
        Assert.False(GM.data.config.show_gold_text);
        Assert.True(GM.data.config.show_monster_hp);
    }

    [Fact]
    public void a_save_continues_after_the_device_language_changes()
    {
        var english = System.Globalization.CultureInfo.CurrentCulture;
        // The clone keeps the current culture except for Korean-style date and time patterns and
        // AM/PM markers, so the save is written with those formats.
        var korean = (System.Globalization.CultureInfo)english.Clone();
        korean.DateTimeFormat.ShortDatePattern = "yyyy. M. d.";
        korean.DateTimeFormat.LongTimePattern = "tt h:mm:ss";
        korean.DateTimeFormat.AMDesignator = "오전";
        korean.DateTimeFormat.PMDesignator = "오후";
        var game = new GameRun();
        try
        {
            System.Globalization.CultureInfo.CurrentCulture = korean;
            game.run("click /Play", "wait 1");
            GM.change_level(3);
            GM.session.save();
        }
        finally
        {
            // The culture is restored before loading, so the save must be read under a culture
            // other than the one it was written in.
            System.Globalization.CultureInfo.CurrentCulture = english;
        }
        new GameRun(game.save_dir).run("click /Play", "wait 1");
        Assert.Equal(3, GM.current_level);
    }

    [Fact]
    public void sounds_go_on_special_off_and_music_mutes_and_the_text_toggles_hide_floating_texts()
    {
        var game = open_settings();
        var volume = music.volume;
        // Sounds cycle on, special only, off: two clicks turn both sound flags false, while music
        // at index 1 stays true.
        game.run("click /GUI/Settings/Toggles/Sounds", "click /GUI/Settings/Toggles/Sounds");
        Assert.Contains("Sounds: off", game.host.look("/UI/Tooltip"));
        Assert.Equal(new[] { false, true, false }, AudioSet.audio_toggles);
        game.run("click /GUI/Settings/Toggles/Sounds", "click /GUI/Settings/Toggles/Music");
        // A third Sounds click returns to on, setting flags 0 and 2 true, while the Music click
        // clears index 1.
        Assert.Equal(new[] { true, false, true }, AudioSet.audio_toggles);
        Assert.True(music.volume < 0.001f);
        game.run("click /GUI/Settings/Toggles/Music");
        // Turning music back on restores the exact volume it had before muting.
        Assert.Equal(volume, music.volume);

        game.run("click /GUI/Settings/Toggles/DamageText", "click /GUI/Settings/Toggles/GoldText", "click /GUI/Settings/Toggles/MonsterHp", "click /GUI/Settings/Close", "wait 2");
        var screens = "";
        // Every frame's screen is appended until a monster HP text field shows and more than two
        // kills have happened, so the check covers real hits and gold drops.
        Assert.True(game.play_until(() => (screens += "\n" + game.host.look()).Contains("/MonsterHp(Clone)/text_field") && GM.data.kills.get_value() > 2, 30));
        Assert.DoesNotContain("\n/damage", screens);
        Assert.DoesNotContain("\n/gold", screens);
    }

    [Fact]
    public void export_puts_the_save_on_the_clipboard_and_in_its_file_and_import_continues_from_it_or_falls_back()
    {
        var game = open_settings();
        game.run("click /GUI/Settings/Export");
        // Export writes the same text to the clipboard and to the local save file in the save
        // directory.
        var file = Path.Combine(game.save_dir, SettingsWindow.local_save);
        Assert.Equal(GUIUtility.systemCopyBuffer, File.ReadAllText(file));
        Assert.Contains("\"level\"", Services.save_api.deserialize(GUIUtility.systemCopyBuffer));

        GM.change_level(3);
        GM.data.gold.change_value(1000);
        // Import reloads the exported save, so the level goes back to 1 and the extra gold is
        // lost.
        game.run("click /GUI/Settings/Import", "wait 1");
        Assert.True(Scenes.is_gameplay);
        Assert.Equal(1, GM.current_level);
        Assert.True(GM.data.gold.get_value() < 1000);

        GM.change_level(3);
        // A file that does not parse, and then a missing file, each leave the running game at
        // level 3 without leaving gameplay.
        File.WriteAllText(file, "not a save");
        game.run("key Escape", "click /GUI/Toolbar/Settings", "click /GUI/Settings/Import", "wait 1");
        Assert.Equal(3, GM.current_level);
        File.Delete(file);
        game.run("key Escape", "click /GUI/Toolbar/Settings", "click /GUI/Settings/Import", "wait 1");
        Assert.Equal(3, GM.current_level);
        Assert.True(Scenes.is_gameplay);
    }

    [Fact]
    public void hard_reset_needs_its_clicks_within_its_time_then_starts_a_new_game()
    {
        var game = open_settings();
        GM.change_level(3);
        // Three clicks are needed; after two, the window shows one more.
        game.run("click /GUI/Settings/HardReset", "click /GUI/Settings/HardReset");
        Assert.Contains("click 1x", game.host.look("/GUI/Settings"));

        // After 2.5 seconds the count starts over, so one more click leaves two to go and nothing
        // is reset.
        game.run("wait 2.5", "click /GUI/Settings/HardReset");
        Assert.Equal(3, GM.current_level);
        Assert.Contains("click 2x", game.host.look("/GUI/Settings"));

        game.run("click /GUI/Settings/HardReset", "click /GUI/Settings/HardReset", "wait 1");
        Assert.True(Scenes.is_gameplay);
        Assert.Equal(1, GM.current_level);
        Assert.Contains("Level 1", game.host.look("/GUI/Level"));
    }

    [Fact]
    public void pause_button_stops_the_main_layer_while_the_ui_goes_on()
    {
        var game = open_settings();
        game.run("click /GUI/Settings/Close");
        try
        {
            game.run("click /GUI/Pause");
            // The main and ui layers keep separate clocks; pausing freezes only the main one.
            var main = Core.Layer.main.time;
            var ui = Core.Layer.ui.time;
            game.run("wait 1", "click /GUI/Toolbar/Settings");
            Assert.Equal(main, Core.Layer.main.time);
            Assert.True(Core.Layer.ui.time > ui);
            Assert.Contains("Export", game.host.look("/GUI/Settings"));

            game.run("click /GUI/Pause", "wait 1");
            Assert.True(Core.Layer.main.time > main);
        }
        finally
        {
            // The layer is static, so it is unpaused here even if an assertion fails, keeping
            // later tests from starting paused.
            Core.Layer.main.pause(false);
        }
    }

    [Fact]
    public void sign_up_calls_kong_and_an_online_save_sends_the_stats_once_per_its_cooldown()
    {
        var game = open_settings();
        var window = Engine.Find("/GUI/Settings").GetComponent<SettingsWindow>();
        var err = Console.Error;
        var log = new StringWriter();
        // Console.Error is swapped for a StringWriter to capture what the sign-up and statistics
        // calls print, then put back in the finally block.
        Console.SetError(log);
        try
        {
            game.run("click /GUI/Settings/Signup");
            window.online_save();
            window.online_save();
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.Contains("Kongregate sign-up box would open", log.ToString());
        // Splitting on the message gives two parts when it occurs exactly once, so the second
        // online_save inside the cooldown sends no statistic.
        Assert.Equal(2, log.ToString().Split("Kongregate statistic level = 1").Length);
        Assert.True(PlayerPrefs.HasKey("save"));
    }
}
