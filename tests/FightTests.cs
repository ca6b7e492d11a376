/*
 * Plays short fights after Begin has set up a level. It checks element pickups, the main attack's
 * cooldown, attacks that follow their spawner, the kill-speed rule for physics attacks and a rock
 * hitting a wall, reading effects from logged sounds and rumble lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : Scene
{
    /// <summary>
    /// An alpha of 0 means the pickup is hidden after being taken, and 1 means it is back.
    /// </summary>
    private static Color Shown(string icon)
    {
        return Pickup(icon).GetComponent<SpriteRenderer>().color;
    }

    private static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    [Fact]
    public void AnElementPickupGivesItsElementAndComesBack()
    {
        Begin();
        Take(0, "rockicon");

        Assert.Equal("Rock", Joined(0).PlayerScript.CurrentElement.Name);
        // Rock is the first loaded element, and the player holds the very same attack object, not
        // a copy.
        Assert.Same(Game.Elements[0].MainAttack, Joined(0).PlayerScript.CurrentElement.MainAttack);
        Assert.NotNull(Joined(0).PlayerScript.MainAttack);
        Assert.Equal(0, Shown("rockicon").a);
        Assert.Equal(1, Count("sound Pickup"));

        Run("10");
        Assert.Equal(1, Shown("rockicon").a);
    }

    [Fact]
    public void AnElementIsTakenOnlyWithoutOneOrOnceItsSpecialIsUsed()
    {
        Begin();
        Take(0, "rockicon");
        // The fire pickup is refused while the unused rock is held, so it stays visible.
        Take(0, "fireicon");
        Assert.Equal("Rock", Joined(0).PlayerScript.CurrentElement.Name);
        Assert.Equal(1, Shown("fireicon").a);

        Joined(0).PlayerScript.CurrentElement.Used = true;
        Take(0, "iceicon");
        Assert.Equal("Ice", Joined(0).PlayerScript.CurrentElement.Name);
    }

    [Fact]
    public void TheMainAttackFiresOncePerCooldownAndKills()
    {
        Begin();
        Take(0, "fireicon");
        // Player 0 at x -16 fires toward player 1 at -10, and the shot kills him within 0.3 s.
        Place(0, -16);
        Place(1, -10);
        Run("0.3 0:RightTrigger");

        Assert.Equal(1, Count("sound mainFireShoot"));
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Joined(0).PlayerGameObject.transform.GetChild(0).localScale);
        Assert.False(Joined(1).Alive);

        // A 0.2 s gap with the trigger released, then a new 0.1 s pull, gives exactly one more
        // shot.
        Run("0.2", "0.1 0:RightTrigger");
        Assert.Equal(2, Count("sound mainFireShoot"));
    }

    [Fact]
    public void ASlowAttackStaysAtItsSpawner()
    {
        Begin();
        Take(0, "lightningicon");
        Run("0.04 0:RightTrigger=1", "0.1 0:LeftX=1");

        Assert.Equal(1, Count("sound mainLightningShoot"));
        // After 0.1 s of running right, the lightning attack is still 2 units right of its player,
        // so it moves with him.
        Assert.Equal(Joined(0).PlayerGameObject.transform.position + new Vector3(2, 0), Tagged("Attack").Single().transform.position);
    }

    [Fact]
    public void APhysicsAttackKillsOthersOnlyAboveKillSpeed()
    {
        Begin();
        Take(0, "rockicon");
        Place(0, 0);
        Run("0.1 0:RightTrigger 0:RightY=1");
        AttackScript rock = Tagged("Attack").Single().GetComponent<AttackScript>();
        Assert.Same(Joined(0).PlayerGameObject, rock.Spawner);

        // The spawner is spared even above KillSpeed. Another player dies only when the speed is
        // above KillSpeed, here by 1.
        rock.Rigidbody.velocity = new Vector2(0, rock.AttackType.KillSpeed + 1);
        rock.CheckCollision(Joined(0).PlayerGameObject);
        Assert.True(Joined(0).Alive);
        rock.Rigidbody.velocity = new Vector2(0, rock.AttackType.KillSpeed - 1);
        rock.CheckCollision(Joined(1).PlayerGameObject);
        Assert.True(Joined(1).Alive);
        rock.Rigidbody.velocity = new Vector2(0, rock.AttackType.KillSpeed + 1);
        rock.CheckCollision(Joined(1).PlayerGameObject);
        Assert.False(Joined(1).Alive);
    }

    [Fact]
    public void ARockAtAWallShakesRumblesSticksAndEnds()
    {
        Begin();
        Take(0, "rockicon");
        Place(0, -17);
        // At x -17 and aiming left, the rock reaches the wall within 0.2 s.
        Run("0.2 0:RightTrigger 0:RightX=-1");

        GameObject rock = Tagged("Attack").Single();
        Assert.True(rock.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(1, Count("sound mainRockHit"));
        Assert.Equal(0.2f, Camera.main.GetComponent<CameraFollow>().ShakeMagnitude);
        Assert.Equal(1, Count("rumble pad 0: 0.2 0.2"));
        Assert.Equal(1, Count("rumble pad 1: 0.2 0.2"));

        Run("3");
        Assert.True(rock == null);
        Assert.Equal(0, Camera.main.GetComponent<CameraFollow>().ShakeMagnitude);
    }
}
