/*
 * Turns one comma-separated attack entry from the configuration file into read-only stats, which
 * Attack later copies for each player.
 */
using System;
using System.Globalization;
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
    /// letter case, and numbers use a dot as the decimal separator in any culture; anything else
    /// makes Convert throw a FormatException.
    /// </summary>
    public AttackStruct(string[] parameterString)
    {
        this.GameObject = Resources.Load<GameObject>("Attacks/main" + parameterString[0]);
        this.RigidbodyPhysics = Convert.ToBoolean(parameterString[1]);
        this.CooldownTime = (float)Convert.ToDouble(parameterString[2], CultureInfo.InvariantCulture);
        this.SurvivalTime = (float)Convert.ToDouble(parameterString[3], CultureInfo.InvariantCulture);
        this.DestroyOnCollision = Convert.ToBoolean(parameterString[4]);
        this.StickOnCollision = Convert.ToBoolean(parameterString[5]);
        this.Offset = (float)Convert.ToDouble(parameterString[6], CultureInfo.InvariantCulture);
        this.Speed = (float)Convert.ToDouble(parameterString[7], CultureInfo.InvariantCulture);
        this.KillSpeed = (float)Convert.ToDouble(parameterString[8], CultureInfo.InvariantCulture);
    }

    #endregion
}
