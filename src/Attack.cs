/*
 * Holds one player's copy of an attack's stats plus a cooldown timer, and spawns the projectile. A
 * spawn plays the element's sound, creates the prefab ahead of the spawner along the aim, hands
 * the AttackScript its settings and, for physics attacks, launches the rigidbody. Because the
 * loaded stats are copied into a separate object, each player has an independent cooldown.
 */
using System;
using UnityEngine;

public class Attack
{
    #region Unchanging Attributes

    public readonly GameObject GameObject;
    public readonly bool RigidbodyPhysics;

    public readonly float CooldownTime;
    public readonly float SurvivalTime;

    public readonly bool DestroyOnCollision;
    public readonly bool StickOnCollision;

    public readonly float Offset;
    public readonly float Speed;

    public readonly float KillSpeed;

    #endregion

    #region Mutable Attributes

    /// <summary>
    /// Earliest game time at which the next shot may fire; it is zero until the first shot.
    /// </summary>
    public float Timer;

    #endregion

    #region Public Methods

    public Attack(AttackStruct attack)
    {
        this.GameObject = attack.GameObject;
        this.RigidbodyPhysics = attack.RigidbodyPhysics;
        this.CooldownTime = attack.CooldownTime;
        this.SurvivalTime = attack.SurvivalTime;
        this.DestroyOnCollision = attack.DestroyOnCollision;
        this.StickOnCollision = attack.StickOnCollision;
        this.Offset = attack.Offset;
        this.Speed = attack.Speed;
        this.KillSpeed = attack.KillSpeed;
    }

    /// <summary>
    /// Spawns a single attack on the screen
    /// </summary>
    /// <param name="transform">Who is spawning the attack</param>
    public void SpawnAttack(Transform transform, Player player)
    {
        // Cooldown gate: with CooldownTime 0.5 and a shot at time 10, Timer becomes 10.5, and
        // presses before then do nothing.
        if (this.Timer < Time.time)
        {
            if (player.CurrentElement.Name == "Rock" || player.CurrentElement.Name == "Ice")
            {
                AudioManager.PlaymainThrow();
            }
            else if (player.CurrentElement.Name == "Fire")
            {
                AudioManager.PlaymainFireShoot();
            }
            else if (player.CurrentElement.Name == "Lightning")
            {
                AudioManager.PlaymainLightningShoot();
            }
            GameObject attack = (GameObject)GameObject.Instantiate(this.GameObject, transform.position, Quaternion.identity);
            // The new object has identity rotation and no parent, so this moves it Offset units
            // along the aim in world space; Offset 1 puts it one unit in front of the spawner.
            attack.transform.Translate(player.Controller.Aim.normalized * Offset);
            // These fields are set before the object's Start runs, and Start reads them.
            attack.GetComponent<AttackScript>().AttackType = this;
            attack.GetComponent<AttackScript>().Spawner = transform.gameObject;
            attack.GetComponent<AttackScript>().Name = player.CurrentElement.Name;
            attack.GetComponent<AttackScript>().Direction = player.Controller.Aim.normalized;
            attack.transform.parent = GameManager.I.SceneRoot.transform;

            if (this.RigidbodyPhysics)
            {
                attack.GetComponent<Rigidbody2D>().velocity = player.Controller.Aim.normalized * this.Speed;
                attack.GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(-360f, 360f);
            }

            this.Timer = Time.time + this.CooldownTime;
        }
    }

    #endregion
}
