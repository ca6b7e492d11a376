/*
 * Reads one XInput pad for a player. UpdateState, called once a frame, keeps last frame's state
 * beside this frame's, so a button is seen going down or up in the frame it happens. It also keeps
 * the aim, which stays where the sticks last pointed, and stops the rumble once its time is up.
 */
using UnityEngine;
using XInputDotNetPure;

public class ControllerClass
{
    /// <summary>
    /// A stick pushed less than this far counts as resting.
    /// </summary>
    public const float DeadZone = 0.2f;

    public readonly int ControllerNumber;

    private GamePadState state;
    private GamePadState lastState;
    private Vector2 aim = Vector2.right;
    private float vibrationEnd;

    public ControllerClass(int controllerNumber)
    {
        this.ControllerNumber = controllerNumber;
    }

    public Vector2 LeftThumbstick
    {
        get { return new Vector2(this.state.ThumbSticks.Left.X, this.state.ThumbSticks.Left.Y); }
    }

    public Vector2 Movement
    {
        get { return this.LeftThumbstick.magnitude < DeadZone ? Vector2.zero : this.LeftThumbstick; }
    }

    /// <summary>
    /// The direction of the right stick when it is pushed, else of the left one, else the last aim.
    /// </summary>
    public Vector2 Aim
    {
        get { return this.aim; }
    }

    public void UpdateState()
    {
        this.lastState = this.state;
        this.state = GamePad.GetState((PlayerIndex)this.ControllerNumber);

        Vector2 rightThumbstick = new Vector2(this.state.ThumbSticks.Right.X, this.state.ThumbSticks.Right.Y);
        if (rightThumbstick.magnitude >= DeadZone)
        {
            this.aim = rightThumbstick.normalized;
        }
        else if (this.Movement != Vector2.zero)
        {
            this.aim = this.Movement.normalized;
        }

        if (this.vibrationEnd > 0 && Time.time >= this.vibrationEnd)
        {
            this.vibrationEnd = 0;
            GamePad.SetVibration((PlayerIndex)this.ControllerNumber, 0, 0);
        }
    }

    /// <summary>
    /// True in the frame that Start, or Back for "Select", goes down.
    /// </summary>
    public bool GetButtonDown(string button)
    {
        if (button == "Start")
        {
            return IsDown(this.state.Buttons.Start, this.lastState.Buttons.Start);
        }
        return button == "Select" && IsDown(this.state.Buttons.Back, this.lastState.Buttons.Back);
    }

    public bool JumpButtonDown()
    {
        return IsDown(this.state.Buttons.A, this.lastState.Buttons.A);
    }

    public bool JumpButtonUp()
    {
        return IsDown(this.lastState.Buttons.A, this.state.Buttons.A);
    }

    public bool AttackButton()
    {
        return this.state.Triggers.Right > 0.5f;
    }

    public bool SpecialAttackButton()
    {
        return this.state.Triggers.Left > 0.5f;
    }

    public void Vibrate(float left, float right, float duration)
    {
        GamePad.SetVibration((PlayerIndex)this.ControllerNumber, left, right);
        this.vibrationEnd = Time.time + duration;
    }

    private static bool IsDown(ButtonState now, ButtonState before)
    {
        return now == ButtonState.Pressed && before == ButtonState.Released;
    }
}
