using System.IO;
using Host;
using Xunit;

// The engine stand-in keeps its state in statics, as Unity does: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a level through the host, the same path as `dotnet run --project host`.</summary>
    public static class TestGame
    {
        public static Game Start(string level)
        {
            var game = new Game(new StringWriter());
            game.Start(level);
            return game;
        }

        /// <summary>Runs host input commands ("press Space", "wait 2s", "click left 3 4", ...).</summary>
        public static void Run(this Game game, params string[] commands)
        {
            foreach (string command in commands) game.Input(command);
        }
    }
}
