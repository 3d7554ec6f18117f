/*
 * Runs Host as a console loop. It reads the --debug and --save flags, boots the game, then echoes
 * each input line prefixed with "> " and writes what run returns.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--debug")
            {
                Debug.isDebugBuild = true;
            }
            else if (args[i] == "--save" && i + 1 < args.Length)
            {
                // The save folder goes into PERSISTENT_DATA_PATH, which
                // Application.persistentDataPath reads.
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", args[++i]);
            }
        }
        var host = new Host();
        host.boot();
        string line;
        // Stops at end of input or at a line that is just quit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.Write(host.run(line));
        }
    }
}
