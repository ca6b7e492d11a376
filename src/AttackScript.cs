/*
 * Drives one spawned attack after Attack.SpawnAttack has filled in its settings. Start aims slow
 * attacks and arms a survival timer. Update applies extra gravity or straight movement, keeps
 * near-stationary attacks at their spawner and destroys the object once its timer passes. Both
 * collision callbacks share one check that kills players other than the spawner and handles wall
 * hits.
 */
using UnityEngine;

public class AttackScript : MonoBehaviour
{
    #region Editor

    [HideInInspector]
    public Attack AttackType;

    [HideInInspector]
    public Rigidbody2D Rigidbody;

    [HideInInspector]
    public GameObject Spawner;

    [HideInInspector]
    public Vector2 Direction;

    [HideInInspector]
    public Vector3 DirectionVector3;

    [HideInInspector]
    public string Name;

    #endregion

    #region Mutable Attributes

    /// <summary>
    /// Once this is set, Update destroys the object as soon as Time.time passes destructionTimer.
    /// </summary>
    bool destroy;
    float destructionTimer;

    #endregion

    #region Inherited Methods

    public void Start()
    {
        // Convert Vector2 into Vector3, so we can do math faster
        DirectionVector3 = Direction;

        // Center the topdown arrow
        if (AttackType.Speed < 0.1f)
        {
            // Angle of the aim in degrees; an aim of (0,1) gives 90 and turns the object to point
            // up.
            float angle = Mathf.Atan2(Direction.y, Direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        // Assign the rigidbody
        if (AttackType.RigidbodyPhysics)
        {
            Rigidbody = transform.GetComponent<Rigidbody2D>();
        }

        // AttackType to Destruction
        if (AttackType.DestroyOnCollision)
        {
            destroy = true;
            // Attacks that die on collision also expire SurvivalTime seconds after spawning, even
            // if they hit nothing.
            destructionTimer = Time.time + AttackType.SurvivalTime;
        }
    }

    public void Update()
    {
        // If it's going to be nuked by extinctions...might as well be now...
        if (destroy && Time.time > destructionTimer)
        {
            Destroy(gameObject);
        }

        if (AttackType.RigidbodyPhysics)
        {
            // A downward force of mass times 20 gives every physics attack the same extra fall of
            // 20 units per second squared, whatever its mass.
            Rigidbody.AddForce(new Vector2(0, Rigidbody.mass * -20f));
        }
        else
        {
            // Moves Speed units per second along the aim.
            transform.Translate(Direction * AttackType.Speed * Time.deltaTime);
        }

        // Keep the static attacks near their spawners
        if (Spawner != null && Spawner.tag != "Dead" && AttackType.Speed < 0.01f)
        {
            // Re-anchors the attack every frame at Offset along the original aim from the spawner,
            // so it moves with the spawner while the spawner lives.
            transform.position = Spawner.transform.position + DirectionVector3 * AttackType.Offset;
        }
    }

    public void OnCollisionEnter2D(Collision2D other)
    {
        this.CheckCollision(other.gameObject);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        this.CheckCollision(other.gameObject);
    }

    #endregion

    #region Custom Methods

    // Abstracted this out, because it should be called by both trigger and collider callbacks
    public void CheckCollision(GameObject collisionGameObject)
    {
        if (collisionGameObject != this.Spawner)
        {
            // Players are recognised by object name, not by tag. Physics attacks kill only when
            // faster than KillSpeed, so with KillSpeed 5 a rock rolling at 3 only bumps the
            // player.
            if (collisionGameObject.name.Contains("Player") && AttackType.RigidbodyPhysics)
            {
                if (this.Rigidbody.velocity.magnitude > AttackType.KillSpeed)
                {
                    // Player was killed
                    collisionGameObject.GetComponent<Player>().KillPlayer(this.Spawner);
                }
            }

            if (collisionGameObject.name.Contains("Player") && !AttackType.RigidbodyPhysics)
            {
                collisionGameObject.GetComponent<Player>().KillPlayer(this.Spawner);
            }

            if (collisionGameObject.tag == "Scene")
            {
                if (this.Name == "Rock")
                {
                    Camera.main.GetComponent<CameraFollow>().CamShake(0.2f, 0.2f);
                    GameManager.I.ShakeAll(0.2f, 0.2f, 0.2f);
                    AudioManager.PlaymainRockHit();
                }
                else if (this.Name == "Ice")
                {
                    Camera.main.GetComponent<CameraFollow>().CamShake(0.2f, 0.2f);
                    GameManager.I.ShakeAll(0.2f, 0.2f, 0.2f);
                    AudioManager.PlaymainIceHit();
                }				

                // If it should be destroyed on hit with a wall
                if (AttackType.DestroyOnCollision)
                {
                    Destroy(this.gameObject);
                }

                // Stop attacks from moving after a hit
                if (AttackType.StickOnCollision)
                {
                    Rigidbody.isKinematic = true;
                }

                // Only the first wall hit starts the countdown; later hits find destroy already
                // true and leave the timer alone.
                if (!this.destroy)
                {
                    // If it's goingto be destroyed, add the survival time to set it up
                    this.destructionTimer = Time.time + AttackType.SurvivalTime;
                }

                // We just hit something...DIE
                this.destroy = true;
            }
        }
    }

    #endregion
}
