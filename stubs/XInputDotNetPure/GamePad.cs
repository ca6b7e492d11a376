/*
 * Stand-in for the XInput library and its pads, which can't be had here: the host sets what each
 * of the four pads holds, and the rumble motors are written to the console.
 */
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadThumbStick
    {
        public float X, Y;
    }

    public struct GamePadThumbSticks
    {
        public GamePadThumbStick Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        /// <summary>
        /// What pads 0 to 3 hold now; the host sets it. Higher pads are never connected.
        /// </summary>
        public static GamePadState[] States = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if ((int)playerIndex >= States.Length)
            {
                return new GamePadState();
            }
            GamePadState state = States[(int)playerIndex];
            state.IsConnected = true;
            return state;
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            UnityEngine.Debug.Log(System.FormattableString.Invariant($"rumble pad {(int)playerIndex}: {leftMotor} {rightMotor}"));
        }
    }
}
