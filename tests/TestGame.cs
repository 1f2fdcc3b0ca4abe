using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Map = Assets.Scripts.Map.Map;

// The engine stand-in keeps its state in statics, as Unity does: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a level through the host, the same path as `dotnet run --project host`.</summary>
    public static class TestGame
    {
        /// <summary>Starts the level, then runs the commands.</summary>
        public static Game Start(string level, params string[] commands)
        {
            var game = new Game(new StringWriter());
            game.Start(level);
            game.Run(commands);
            return game;
        }

        /// <summary>Runs host input commands ("press Space", "wait 2s", "click left 3 4", ...).</summary>
        public static void Run(this Game game, params string[] commands)
        {
            foreach (string command in commands) game.Input(command);
        }

        /// <summary>Runs frames until done, at most that many; returns done().</summary>
        public static bool Until(this Game game, Func<bool> done, int frames = 1500)
        {
            for (int i = 0; i < frames && !done(); i++) game.RunFrames(1);
            return done();
        }

        /// <summary>Game time passed quickly: ten times the time scale, the frames it takes.</summary>
        public static void Pass(this Game game, float seconds)
        {
            Time.timeScale = 10;
            game.RunFrames((int)(seconds / 0.2f));
            Time.timeScale = 1;
        }

        public static Player Human { get { return Command.Instance.ActivePlayer; } }

        public static Player Chaos { get { return Command.Instance.Players.First(p => !p.Active); } }

        public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>A copy of the prefab on cell (x, y), owned by the player, as a level script places one.</summary>
        public static T Spawn<T>(string prefab, Player player, int x, int y) where T : Selectable
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + prefab));
            go.GetComponent<Selectable>().SetPlayer(player);
            Map.Instance.PlaceObject(go, Map.Instance.GetNode(x, y));
            return go.GetComponent<T>();
        }

        /// <summary>The value text of a detail panel attribute (its second child, after the label).</summary>
        public static string Stat(string container)
        {
            return GameObject.Find(container).transform.GetChild(1).GetComponent<Text>().text;
        }
    }
}
