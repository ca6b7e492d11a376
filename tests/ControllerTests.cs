/*
 * Drives the wrapper for pad 0 by writing a state into GamePad.States and calling UpdateState, so
 * each Read counts as one polled frame. It checks edge-triggered buttons, the stick dead zone with
 * its aim fallback, and a timed rumble.
 */
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class ControllerTests : Scene
{
    private readonly ControllerClass pad = new ControllerClass(0);

    private void Read(GamePadState state)
    {
        GamePad.States[0] = state;
        pad.UpdateState();
    }

    private static GamePadState Sticks(float leftX, float rightY)
    {
        GamePadState state = new GamePadState();
        state.ThumbSticks.Left.X = leftX;
        state.ThumbSticks.Right.Y = rightY;
        return state;
    }

    [Fact]
    public void ButtonsCountInTheFrameTheyGoDownOrUp()
    {
        GamePadState held = new GamePadState();
        held.Buttons.Start = held.Buttons.A = ButtonState.Pressed;
        held.Triggers.Right = 1;
        Read(held);
        Assert.True(pad.GetButtonDown("Start") && pad.JumpButtonDown() && pad.AttackButton());
        Assert.False(pad.GetButtonDown("Select") || pad.JumpButtonUp() || pad.SpecialAttackButton());

        Read(held);
        Assert.False(pad.GetButtonDown("Start") || pad.JumpButtonDown());
        Assert.True(pad.AttackButton());

        // Back is read as the Select button, and letting A go makes the jump button report up in
        // this same frame.
        held.Buttons.Back = ButtonState.Pressed;
        held.Buttons.A = ButtonState.Released;
        Read(held);
        Assert.True(pad.GetButtonDown("Select") && pad.JumpButtonUp());
    }

    [Fact]
    public void MovementHasADeadZoneAndTheAimFallsBackToTheLeftStickThenTheLastAim()
    {
        Assert.Equal(Vector2.right, pad.Aim);
        // -0.1 lies inside the dead zone: movement is zero while the raw left stick still reads
        // -0.1, and the aim does not follow it.
        Read(Sticks(-0.1f, 0.1f));
        Assert.Equal(Vector2.zero, pad.Movement);
        Assert.Equal(new Vector2(-0.1f, 0), pad.LeftThumbstick);
        Assert.Equal(Vector2.right, pad.Aim);

        Read(Sticks(-0.5f, 0));
        Assert.Equal(new Vector2(-0.5f, 0), pad.Movement);
        // With the right stick idle, the aim takes the left stick's direction at unit length, so
        // (-0.5, 0) gives (-1, 0).
        Assert.Equal(new Vector2(-1, 0), pad.Aim);

        Read(Sticks(-0.5f, 0.8f));
        Assert.Equal(new Vector2(0, 1), pad.Aim);
        Read(Sticks(0, 0));
        Assert.Equal(new Vector2(0, 1), pad.Aim);
    }

    [Fact]
    public void TheRumbleStopsOnceItsTimeHasPassed()
    {
        // Motors 1 and 0.5 for 0.1 s: after 0.06 s the start is logged and no stop, and after 0.12
        // s the stop is logged once even though UpdateState runs twice.
        pad.Vibrate(1, 0.5f, 0.1f);
        Run("0.06");
        pad.UpdateState();
        Assert.Equal(1, Count("rumble pad 0: 1 0.5"));
        Assert.Equal(0, Count("rumble pad 0: 0 0"));

        Run("0.06");
        pad.UpdateState();
        pad.UpdateState();
        Assert.Equal(1, Count("rumble pad 0: 0 0"));
    }
}
