/*
 * Tests of the intro comic and the tutorial prompts. Most of them call game.host.run directly,
 * because GameRun.run presses Escape whenever a Comics object exists and would skip the comic
 * being tested. The final test uses game.run, where that skipping is wanted.
 */
using UnityEngine;
using Xunit;

[Collection("game")]
public class ComicsTests
{
    [Fact]
    public void the_intro_comic_plays_on_entering_gameplay_a_click_advances_it_and_escape_or_space_skips_it()
    {
        var game = new GameRun();
        game.host.run("click /Play");
        // The first frame appears between 0.5 s and 1.5 s after entering gameplay, and the game
        // stays paused while it shows.
        game.host.wait(1.5f);
        Assert.Equal("/GUI/Comics/frame1: Monsters march on the kingdom\n", game.host.look("/GUI/Comics"));
        Assert.True(Core.Layer.main.is_paused);

        game.host.run("click /GUI/Comics");
        game.host.wait(0.5f);
        Assert.Equal("/GUI/Comics/frame2: The hero holds the tower against them\n", game.host.look("/GUI/Comics"));
        // Escape closes the whole comic and unpauses the game, and the wait for a kill shows that
        // play goes on.
        game.host.run("key Escape");
        Assert.Equal("", game.host.look("/GUI/Comics"));
        Assert.False(Core.Layer.main.is_paused);
        Assert.True(game.wait_until(() => GM.data.kills.get_value() > 0, 10));
        GM.session.save();

        // Continuing from the same save directory plays the comic again, and here Space skips it.
        var next = new GameRun(game.save_dir);
        next.host.run("click /Play");
        next.host.wait(1.5f);
        Assert.Contains("frame1", next.host.look("/GUI/Comics"));
        next.host.run("key Space");
        Assert.Equal("", next.host.look("/GUI/Comics"));
        Assert.False(Core.Layer.main.is_paused);
    }

    [Fact]
    public void a_click_before_the_first_frame_shows_it_without_skipping_the_next()
    {
        var game = new GameRun();
        game.host.run("click /Play");
        game.host.wait(0.5f);
        Assert.Equal("", game.host.look("/GUI/Comics"));
        // A click before frame 1 appears only makes it show; frame 2 still follows by itself
        // within the next 3.5 s.
        game.host.run("click /GUI/Comics");
        game.host.wait(1.5f);
        Assert.Equal("/GUI/Comics/frame1: Monsters march on the kingdom\n", game.host.look("/GUI/Comics"));
        game.host.wait(3.5f);
        Assert.Contains("frame2", game.host.look("/GUI/Comics"));
    }

    [Fact]
    public void tutorial_steps_show_for_a_new_player_and_finish_on_click_but_not_for_one_back_from_the_town()
    {
        var game = new GameRun();
        game.run("click /Play", "wait 1");
        // Gaining gold brings up the mastery prompt, which pauses the game.
        GM.data.gold.change_value(5);
        game.run("wait 0.5");
        Assert.Equal("/GUI/Tutorials/Mastery/text: Click the mastery to level it up\n", game.host.look("/GUI/Tutorials"));
        Assert.True(Core.Layer.main.is_paused);
        game.run("click /GUI/Tutorials/Mastery/text");
        // The click that closes the prompt also aims inside the field's collider.
        Assert.True(Engine.Find("/Field").GetComponent<Collider2D>().OverlapPoint(GM.scene.aim));
        Assert.Equal("", game.host.look("/GUI/Tutorials"));
        Assert.False(Core.Layer.main.is_paused);
        Assert.Equal(1, GM.data.tutorial_index);
        GM.session.save();
        new GameRun(game.save_dir).run("click /Play", "wait 1");
        // The tutorial index reached before the save is still 1 after the save is reloaded.
        Assert.Equal(1, GM.data.tutorial_index);

        var returning = new GameRun();
        returning.run("click /Play", "wait 1");
        // After a soft reset, going through the lair back into gameplay counts as returning from
        // the town, so gold no longer triggers the prompt and the index stays 0.
        GM.session.soft_reset();
        returning.run("wait 0.5", "click /Lair", "wait 0.5", "click /LairWindow/enter", "wait 1");
        GM.data.gold.change_value(1000);
        returning.run("wait 0.5");
        Assert.True(Scenes.is_gameplay);
        Assert.Equal("", returning.host.look("/GUI/Tutorials"));
        Assert.Equal(0, GM.data.tutorial_index);
    }
}
