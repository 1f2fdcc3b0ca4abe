/*
 * Runs one level from the command line: it starts the level and prints the state, then feeds input
 * lines to Game.Input until input ends or the game quits, and prints the state again.
 */
using System;
using System.IO;

namespace Host
{
    /// <summary>dotnet run --project host -- LEVEL [INPUT-FILE]: runs the level's scene list with commands from the file or stdin.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project host -- <Level> [input-file]");
                return 2;
            }
            var game = new Game();
            try { game.Start(args[0]); }
            catch (FileNotFoundException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            game.Print();
            // With no file argument, commands come from standard input until end of input.
            TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            string line;
            while (!game.Quit && (line = input.ReadLine()) != null)
            {
                try { game.Input(line); }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
                }
            }
            game.Print();
            return 0;
        }
    }
}
