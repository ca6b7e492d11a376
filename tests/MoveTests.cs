/*
 * Checks running, facing, jumping and landing for one joined player, reading positions and
 * animator values after timed Run steps.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MoveTests : Scene
{
    private static Transform Blue
    {
        get { return Joined(0).PlayerGameObject.transform; }
    }

    /// <summary>
    /// Runs each line in 0.02 s steps and returns the highest rise above the start. Clamp with the
    /// running peak as its floor keeps the maximum, and "0.04 0:A" gives two steps, at t 0 and
    /// 0.02.
    /// </summary>
    private static float Peak(params string[] lines)
    {
        float start = Blue.position.y, peak = start;
        foreach (string line in lines)
        {
            string[] words = line.Split(' ', 2);
            for (float t = 0; t < float.Parse(words[0], CultureInfo.InvariantCulture); t += Time.deltaTime)
            {
                Run("0.02 " + (words.Length > 1 ? words[1] : string.Empty));
                peak = Mathf.Clamp(Blue.position.y, peak, float.MaxValue);
            }
        }
        return peak - start;
    }

    [Fact]
    public void TheStickRunsAndAJumpLands()
    {
        Run("0.1 0:Start", "0.3");
        float x = Blue.position.x;

        Run("0.1 0:LeftX=1");
        // After 0.1 s the player has covered 60 to 100 percent of MoveSpeed times 0.1 s.
        Assert.InRange(Blue.position.x - x, Player.MoveSpeed * 0.06f, Player.MoveSpeed * 0.1f);
        Assert.True(Blue.GetComponent<Animator>().GetBool("Running"));
        Assert.Equal(1, Blue.localScale.x);
        Assert.Equal(Blue.position + 1.6f * new Vector3(1, -0.2f), Blue.GetChild(0).position);

        Run("0.1 0:LeftX=-1 0:A");
        Assert.Equal(-1, Blue.localScale.x);
        Assert.Equal(1, Blue.GetComponent<Animator>().GetInteger("Y"));
        Assert.False(Blue.GetComponent<Animator>().GetBool("Grounded"));
        Assert.Equal(1, Count("sound Jump"));

        Run("1");
        Assert.True(Blue.GetComponent<Animator>().GetBool("Grounded"));
        // There are two landings: one after joining and one after this jump.
        Assert.Equal(2, Count("sound Landing"));
    }

    [Fact]
    public void HoldingARisesHigherAndOneMoreJumpIsAllowedInTheAir()
    {
        Run("0.1 0:Start", "0.3");
        float tap = Peak("0.04 0:A", "1");
        float held = Peak("0.4 0:A", "1");
        Assert.InRange(held, tap + 1, 10);

        // The ground jump and one air jump make a sound, but the third press does not, giving four
        // Jump sounds with the two earlier jumps.
        Run("0.1 0:A", "0.1", "0.1 0:A", "0.1", "0.1 0:A");
        Assert.Equal(4, Count("sound Jump"));
    }
}
