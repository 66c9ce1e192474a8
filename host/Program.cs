// The start: `dotnet run --project host [-- --data DIR]`, then one command a line on standard input
// (frames N, tap Type.Method [arg], touch X Y, drag DX DY, release, hit Type, quit).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slalom-game");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") data = args[i + 1];
        var host = GameHost.Boot(data);
        host.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!host.Command(line)) return 0;
        host.Quit();
        return 0;
    }
}
