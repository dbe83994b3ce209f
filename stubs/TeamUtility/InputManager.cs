// Stand-in for TeamUtility's InputManager: named axes and buttons per player, read through
// InputConfiguration's table. A player without that input reads 0 / not pressed.
namespace TeamUtility.IO
{
    public static class InputManager
    {
        public static float GetAxis(string name, PlayerID player)
        {
            var e = InputConfiguration.Find(name, player);
            return e == null ? 0f : e.Value;
        }

        public static bool GetButtonDown(string name, PlayerID player)
        {
            var e = InputConfiguration.Find(name, player);
            return e != null && e.Down;
        }
    }
}
