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
        this.save_dir = save_dir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", this.save_dir);
        host.boot();
    }

    public string run(params string[] lines)
    {
        return string.Concat(lines.Select(host.run));
    }

    public bool wait_until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            host.wait(0.5f);
        }
        return done();
    }
}
