// Stand-in for UnityEngine.Application. Saved data lives in the folder named by the environment
// variable GAME_DATA_DIR, else in the user's local application data.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "party-game");
                return dir;
            }
        }

        /// <summary>
        /// Asks the host to end the program after this frame.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }
}
