// Stand-in for TeamUtility's InputAdapter: reports how many joysticks the input table holds.
namespace TeamUtility.IO
{
    public class InputAdapter
    {
        public static readonly InputAdapter Instance = new InputAdapter();

        public int JoystickCount { get { return InputConfiguration.JoystickPlayers().Count; } }
    }
}
