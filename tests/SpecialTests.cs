/*
 * Tests the special attack: mod pickups raise the mod counts of player 0's current element, fade
 * out once taken and come back later, and a fired special carries those mods as it bounces, drops
 * a mine, kills and ends at a wall. Each test builds on the Scene helpers, which start the host
 * and feed it timed input lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialTests : Scene
{
    /// <summary>
    /// Read afresh on every use, so after rockicon is taken it reports the rock element.
    /// </summary>
    private static AttackElement Element
    {
        get { return Joined(0).PlayerScript.CurrentElement; }
    }

    [Fact]
    public void ModPickupsRaiseTheModsOfAnUnusedElement()
    {
        Begin();
        Take(1, "bounceicon");
        // Player 1 has taken no rock here, and the bounce pickup stays at full alpha.
        Assert.Equal(1, Pickup("bounceicon").GetComponent<SpriteRenderer>().color.a);

        Take(0, "rockicon");
        foreach (string icon in new[] { "bounceicon", "speedicon", "enlargeicon", "mineicon" })
        {
            Place(0, Pickup(icon).transform.position.x, Pickup(icon).transform.position.y + 0.5f);
            Run("0.04");
        }
        Assert.Equal(new[] { 3, 1, 1, 1 }, new[] { Element.Bounces, Element.SpeedMods, Element.EnlargeMods, Element.Mines });
        Assert.Equal(0, Pickup("mineicon").GetComponent<SpriteRenderer>().color.a);

        // Seven seconds on, the mine pickup is opaque again; once Used is set, taking bounce
        // leaves Bounces at 3.
        Run("7");
        Assert.Equal(1, Pickup("mineicon").GetComponent<SpriteRenderer>().color.a);
        Element.Used = true;
        Take(0, "bounceicon");
        Assert.Equal(3, Element.Bounces);
    }

    [Fact]
    public void TheSpecialFiresOnceBouncesDropsAMineKillsAndEndsAtAWall()
    {
        Begin(4);
        Take(0, "rockicon");
        Element.Bounces = 1;
        Element.Mines = 1;
        Element.SpeedMods = 1;
        Element.EnlargeMods = 1;
        Place(0, -14);
        Place(1, -8);
        Place(2, -3, -4);
        Place(3, 3, -4);
        // RightX=-1 aims left, so the special is thrown toward the left wall.
        Run("0.1 0:LeftTrigger=1 0:RightX=-1", "0.1 0:LeftTrigger=1");

        SuperScript super = GameObject.Find("superRock(Clone)").GetComponent<SuperScript>();
        Assert.Equal(1, Count("sound mainThrow"));
        Assert.Equal(new Vector2(-9, 0), super.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0.75f, super.transform.localScale.x);

        Run("0.6");
        // After 0.6 seconds the velocity is reversed and both counts are spent, with the mine left
        // near the left wall.
        Assert.Equal(new Vector2(9, 0), super.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new[] { 0, 0 }, new[] { super.Bounces, super.Mines });
        GameObject mine = GameObject.Find("Mine(Clone)");
        Assert.InRange(mine.transform.position.x, -20, -19);

        Run("1.5");
        Assert.EndsWith("<color=Blue>Blue</color> killed <color=Green>Green</color>", Game.Killfeed.text);
        // Yellow is moved onto the mine, which kills it yet still exists afterwards.
        Place(2, mine.transform.position.x);
        Run("0.04");
        Assert.EndsWith("<color=Blue>Blue</color> killed <color=Yellow>Yellow</color>", Game.Killfeed.text);
        Assert.True(mine != null);

        Run("3");
        // Unity's overloaded == makes destroyed objects compare equal to null.
        Assert.True(mine == null);
        Assert.True(super == null);
        Assert.Equal(2, Count("sound Impact"));
        Assert.Null(GameObject.Find("Mine(Clone)"));
    }
}
