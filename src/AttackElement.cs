/*
 * Describes an element a player carries: its name, the loaded main attack stats and per-player
 * special state. FireSpecial spawns the element's super prefab once, passing in the collected mod
 * counts, the owner's aim and a child trigger, and then marks the special as used. The Add methods
 * raise those counts between pickups.
 */
using UnityEngine;

public class AttackElement
{
    #region Unchanging Attributes

    public readonly string Name;
    public readonly AttackStruct MainAttack;

    #endregion

    #region Mutable Attributes

    // SuperAttacksUsed
    public bool Used;
    
    //Mods with Bullets
    public int Bounces;
    public int Mines;

    //Mods with Area
    public int EnlargeMods;
    public int SpeedMods;

    #endregion

    #region Public Methods

    public AttackElement(string name, AttackStruct mainAttack)
    {
        this.Name = name;
        this.MainAttack = mainAttack;
    }

    /// <summary>
    /// Copies only the name and main attack, so the new element starts with its special unused and
    /// every mod count at zero.
    /// </summary>
    public AttackElement(AttackElement templateElement)
    {
        this.Name = templateElement.Name;
        this.MainAttack = templateElement.MainAttack;
    }

    /// <summary>
    /// Starts Special
    /// </summary>
    /// <param name="owner"></param>
    public void FireSpecial(GameObject owner)
    {
        if (!this.Used)
        {
            // The prefab path is built from the element name, so Fire loads
            // Attacks/Super/superFire.
            GameObject aSuper = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Attacks/Super/super" + this.Name), owner.transform.position, Quaternion.identity);
            aSuper.transform.parent = GameManager.I.SceneRoot.transform;
            SuperScript s = aSuper.GetComponent<SuperScript>();

            //Cosntructing the Super
            s.Bounces = this.Bounces;
            s.Mines = this.Mines;
            s.EnlargeMods = this.EnlargeMods;
            s.SpeedMods = this.SpeedMods;
            s.Direction = owner.GetComponent<Player>().Controller.Aim;
            s.Owner = owner;

            //Spawn AttackTrigger
            GameObject TriggerObject = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("AttackTrigger"));
            TriggerObject.transform.parent = aSuper.transform;
            TriggerObject.transform.localPosition = Vector3.zero;
            TriggerObject.GetComponent<SuperAttackTrigger>().Owner = owner;

            //Resize Trigger Object
            float size = 0.5f*(s.EnlargeMods * 0.5f + 1);
            aSuper.transform.localScale = new Vector3(size, size);

            //Mark as USED
            this.Used = true;
        }
    }

    public void AddBounce()
    {
        // Each bounce pickup grants three bounces.
        this.Bounces +=3;
    }

    public void AddMines()
    {
        this.Mines++;
    }

    public void AddEnlarge()
    {
        this.EnlargeMods++;
    }

    public void AddSpeed()
    {
        this.SpeedMods++;
    }

    #endregion
}
