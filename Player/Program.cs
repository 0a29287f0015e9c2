// The start: `dotnet run --project Player`, then one command a line, typed or piped.
using System;

public static class Program
{
    public static void Main()
    {
        Game game = new Game(Console.Out);
        game.Start();
        Console.WriteLine("commands: wait S | click NAME | click X Y | key K | look [PREFIX] | quit");
        string line;
        while ((line = Console.ReadLine()) != null && game.Command(line)) { }
        game.End();
    }
}
