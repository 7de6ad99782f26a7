// Stand-in for the Android host app that embeds the Unity player: reads its settings from options and typed commands from standard input.
using System;
using UnityEngine;

public static class PlayerProgram
{
    public static int Main(string[] args)
    {
        var options = new PlayerHost.Options();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--token": options.Token = value; break;
                case "--client": options.Client = value; break;
                case "--platform": options.PlatformType = value; break;
                case "--server": options.ServerUrl = value; break;
                case "--data": options.DataFolder = value; break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i] + "; options: --token X --client X --platform X --server URL --data DIR");
                    return 2;
            }
        }

        PlayerHost.Start(options);
        Console.WriteLine("Player ready (server " + PlayerHost.ServerUrl + ", data " + Application.DataRoot + ")");
        Console.WriteLine("commands: " + PlayerHost.CommandList);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            string output = PlayerHost.Execute(line);
            if (output.Length > 0)
                Console.WriteLine(output);
            if (EngineLoop.QuitRequested)
                break;
        }
        if (!EngineLoop.QuitRequested)
            PlayerHost.Execute("quit");
        ServerHost.Stop();
        return 0;
    }
}
