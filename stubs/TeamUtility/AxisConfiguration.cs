// Stand-in for an entry of TeamUtility's input configuration: one named input of one
// player, read from a positive and an optional negative key.
using UnityEngine;

namespace TeamUtility.IO
{
    public class AxisConfiguration
    {
        public PlayerID player;
        public string name;
        public KeyCode positive;
        public KeyCode negative;
        /// <summary>The keys stand for this player's joystick (counted by InputAdapter.JoystickCount).</summary>
        public bool joystick;

        public AxisConfiguration(PlayerID player, string name, KeyCode positive, KeyCode negative, bool joystick)
        {
            this.player = player;
            this.name = name;
            this.positive = positive;
            this.negative = negative;
            this.joystick = joystick;
        }

        /// <summary>+1 while the positive key is held, -1 while the negative one is, else 0.</summary>
        public float Value
        {
            get
            {
                float v = 0;
                if (positive != KeyCode.None && Input.GetKey(positive)) v += 1;
                if (negative != KeyCode.None && Input.GetKey(negative)) v -= 1;
                return v;
            }
        }

        /// <summary>The positive key went down this frame.</summary>
        public bool Down { get { return positive != KeyCode.None && Input.GetKeyDown(positive); } }
    }
}
