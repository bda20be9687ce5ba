using System;

// Starts a scene, then reads one command a line from standard input and prints what the screen shows
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || Array.IndexOf(Host.Scenes, args[0]) < 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE   (" + string.Join(", ", Host.Scenes) + ")");
            return 1;
        }
        Host host = Host.Load(args[0]);
        Print(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // as Unity's console does, an exception is printed and the game goes on
            try
            {
                if (host.Command(line))
                {
                    Print(host.Screen());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }
        return 0;
    }

    static void Print(string screen)
    {
        if (screen != "")
        {
            Console.WriteLine(screen);
        }
    }
}
