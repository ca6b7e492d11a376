/*
 * Turns one comma-separated attack entry from the configuration file into read-only stats, which
 * Attack later copies for each player.
 */
using System;
using UnityEngine;

public class AttackStruct
{

    #region Attributes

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

    #region Public Methods

    /// <summary>
    /// Expects at least nine fields in a fixed order, and field 0 is both the element name and the
    /// prefab suffix, so Rock loads Attacks/mainRock. Booleans must read true or false in any
    /// letter case, and numbers follow the current culture's number format; anything else makes
    /// Convert throw a FormatException.
    /// </summary>
    public AttackStruct(string[] parameterString)
    {
        this.GameObject = Resources.Load<GameObject>("Attacks/main" + parameterString[0]);
        this.RigidbodyPhysics = Convert.ToBoolean(parameterString[1]);
        this.CooldownTime = (float)Convert.ToDouble(parameterString[2]);
        this.SurvivalTime = (float)Convert.ToDouble(parameterString[3]);
        this.DestroyOnCollision = Convert.ToBoolean(parameterString[4]);
        this.StickOnCollision = Convert.ToBoolean(parameterString[5]);
        this.Offset = (float)Convert.ToDouble(parameterString[6]);
        this.Speed = (float)Convert.ToDouble(parameterString[7]);
        this.KillSpeed = (float)Convert.ToDouble(parameterString[8]);
    }

    #endregion
}
