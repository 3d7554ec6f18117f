/*
 * GameRun boots a Host for a test. It either makes a new temporary save directory or reuses a
 * given one to continue a saved game, resets existing game data and seeds Random with 1. Commands
 * go through run, which skips any comic after each command, and wait_until and play_until poll the
 * game in 0.5 s steps.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

public class GameRun
{
    public readonly Host host = new Host();
    public readonly string save_dir;

    public GameRun(string save_dir = null)
    {
        // The save directory is passed to the game through PERSISTENT_DATA_PATH. Passing an
        // earlier run's save_dir continues that run's save.
        this.save_dir = save_dir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", this.save_dir);
        if (GM.data != null)
        {
            // Game data outlives each run within the test process, so it is cleared before the
            // next boot.
            GM.data.hard_reset();
        }
        UnityEngine.Random.InitState(1);
        host.boot();
    }

    public static T model<T>(string name) where T : ItemModel
    {
        return (T)GM.models.get_model(name);
    }

    public string run(params string[] lines)
    {
        return string.Concat(lines.Select(line => host.run(line) + skip_comics()));
    }

    string skip_comics()
    {
        return UnityEngine.Object.FindObjectOfType<Comics>() == null ? "" : host.run("key Escape");
    }

    public bool play_until(Func<bool> done, float seconds)
    {
        // follow_tutorial always returns true, so only done decides when play_until stops.
        return wait_until(() => follow_tutorial() && done(), seconds);
    }

    bool follow_tutorial()
    {
        var screen = host.look("/GUI/Tutorials");
        if (screen.Contains("/Mastery/"))
        {
            host.run("click /GUI/Bottom/Masteries/grid/mastery_button(Clone)");
        }
        else if (screen.Contains("/Perk/"))
        {
            host.run("click /GUI/Bottom/Skills/grid/skill_button(Clone)");
        }
        return true;
    }

    public bool wait_until(Func<bool> done, float seconds)
    {
        // done is checked before each wait, and at most about seconds/0.5 waits happen, for
        // example 40 for 20 s, before done is checked one last time and returned.
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            host.wait(0.5f);
            skip_comics();
        }
        return done();
    }
}
