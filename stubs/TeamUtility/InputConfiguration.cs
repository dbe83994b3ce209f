// Stand-in for TeamUtility's input configuration: the one settings table that InputManager reads
// and InputAdapter counts joysticks from. Load() sets the defaults (or a given table) and tells
// UnityEngine.Input one joystick name per joystick player, so both agree.
using System.Collections.Generic;
using UnityEngine;

namespace TeamUtility.IO
{
    public static class InputConfiguration
    {
        static readonly List<AxisConfiguration> entries = new List<AxisConfiguration>();
        static bool loaded;

        static InputConfiguration()
        {
            Engine.OnReset += () => { entries.Clear(); loaded = false; };
        }

        /// <summary>The table in use (loaded with the defaults on first use).</summary>
        public static IReadOnlyList<AxisConfiguration> Entries { get { EnsureLoaded(); return entries; } }

        /// <summary>
        /// Defaults: player Four is the keyboard (arrows, Return = Submit, Escape = Cancel); players One
        /// and Two are joysticks played on letters: One A/D, W/S, F = Submit, Q = Cancel; Two J/L, I/K,
        /// H = Submit, U = Cancel (their DPAD axes on the same keys).
        /// </summary>
        public static void Load()
        {
            var t = new List<AxisConfiguration>();
            AddPlayer(t, PlayerID.Four, false, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape);
            AddPlayer(t, PlayerID.One, true, KeyCode.D, KeyCode.A, KeyCode.W, KeyCode.S, KeyCode.F, KeyCode.Q);
            AddPlayer(t, PlayerID.Two, true, KeyCode.L, KeyCode.J, KeyCode.I, KeyCode.K, KeyCode.H, KeyCode.U);
            Load(t);
        }

        public static void Load(IEnumerable<AxisConfiguration> table)
        {
            entries.Clear();
            entries.AddRange(table);
            loaded = true;
            var names = new List<string>();
            foreach (PlayerID p in JoystickPlayers()) names.Add("Joystick " + (names.Count + 1) + " (player " + p + ")");
            Input.SetJoystickNames(names.ToArray());
        }

        static void AddPlayer(List<AxisConfiguration> t, PlayerID p, bool joystick, KeyCode right, KeyCode left, KeyCode up, KeyCode down, KeyCode submit, KeyCode cancel)
        {
            t.Add(new AxisConfiguration(p, "Horizontal", right, left, joystick));
            t.Add(new AxisConfiguration(p, "Vertical", up, down, joystick));
            if (joystick)
            {
                t.Add(new AxisConfiguration(p, "DPADHorizontal", right, left, true));
                t.Add(new AxisConfiguration(p, "DPADVertical", up, down, true));
            }
            t.Add(new AxisConfiguration(p, "Submit", submit, KeyCode.None, joystick));
            t.Add(new AxisConfiguration(p, "Cancel", cancel, KeyCode.None, joystick));
        }

        /// <summary>The entry for this player's input, or null if the player has none by that name.</summary>
        public static AxisConfiguration Find(string name, PlayerID player)
        {
            foreach (var e in Entries)
                if (e.player == player && e.name == name) return e;
            return null;
        }

        /// <summary>Players with joystick entries, in PlayerID order.</summary>
        public static List<PlayerID> JoystickPlayers()
        {
            var players = new List<PlayerID>();
            foreach (var e in Entries)
                if (e.joystick && !players.Contains(e.player)) players.Add(e.player);
            players.Sort();
            return players;
        }

        static void EnsureLoaded()
        {
            if (!loaded) Load();
        }
    }
}
