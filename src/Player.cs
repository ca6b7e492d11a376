/*
 * Controls one spawned character. Update reads the profile's controller for jumps, attacks,
 * special attacks and aim, and drives the animator. FixedUpdate applies gravity and movement by
 * setting velocity directly, then probes the ground with raycasts. The grounded flag set there
 * gates jumping and resets the single air jump. KillPlayer and DestroyPlayer both tag the object
 * Dead before destroying it, so profile checks see it as dead within the same frame.
 */
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Movement speed of the player
    /// </summary>
    [HideInInspector]
    public const float MoveSpeed = 15f;

    /// <summary>
    /// Gravitation strength
    /// </summary>
    [HideInInspector]
    public const float Gravity = 130f;

    /// <summary>
    /// Force of the initial jump
    /// </summary>
    [HideInInspector]
    public const float InitialJumpForce = 25f;

    /// <summary>
    /// Force aplied for each Second that the jump button is held.
    /// </summary>
    [HideInInspector]
    public const float ContinousJumpForce = 70f;

    /// <summary>
    /// Maximum time that the player can accelerate while jumping
    /// </summary>
    [HideInInspector]
    public const float JumpTime = 0.3f;

    /// <summary>
    /// Reference to the players current super attack
    /// </summary>
    [HideInInspector]
    public AttackElement CurrentElement;

    /// <summary>
    /// Reference to the players main attack
    /// </summary>
    [HideInInspector]
    public Attack MainAttack;

    /// <summary>
    /// Assigned by Profile.SpawnPlayer right after the component is added, which is before Start
    /// runs and calls UpdateState on it.
    /// </summary>
    [HideInInspector]
    public ControllerClass Controller;

    /// <summary>
    /// RigidBody Reference
    /// </summary>
    [HideInInspector]
    public Rigidbody2D Rigidbody2D;

    /// <summary>
    /// Determines if the player is holding jump or not
    /// </summary>
    [HideInInspector]
    public bool HoldingJump;

    [HideInInspector]
    public GameObject AimPoint;

    //StateMachine reference
    [HideInInspector]
    public Animator StateMachine;

    /// <summary>
    /// Y position from the previous Update, compared in AnimationControl to choose the rising,
    /// falling or level animation value.
    /// </summary>
    private float lastFrameY;
    private bool lastFrameIsGrounded;
    private bool isGrounded;
    /// <summary>
    /// True once the air jump is spent; cleared only when TestCollision finds ground.
    /// </summary>
    private bool doubleJumping;

    public void Start()
    {
        Controller.UpdateState();
        Camera.main.GetComponent<CameraFollow>().Targets.Add(transform);
        StateMachine = GetComponent<Animator>();
        Rigidbody2D = GetComponent<Rigidbody2D>();
        // The prefab needs a child named AimPoint, because Controls moves it every frame.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "AimPoint")
            {
                AimPoint = transform.GetChild(i).gameObject;
            }
        }


    }

    public void Update()
    {
        Controls();
        AnimationControl();

        if (MainAttack != null)
        {
            // Child 0 shrinks to half size while MainAttack.Timer is still ahead of Time.time, and
            // returns to full size once that time has passed.
            transform.GetChild(0).transform.localScale = Time.time > MainAttack.Timer ? new Vector3(1, 1, 1) : new Vector3(.5f, .5f, .5f);
        }
        else
        {
            transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
        }

        // isGrounded is set in FixedUpdate, so this compares its value across rendered frames and
        // plays the landing sound once per touchdown.
        if (!lastFrameIsGrounded && isGrounded)
        {
            AudioManager.PlayLanding();
        }

        lastFrameIsGrounded = isGrounded;
    }

    public void FixedUpdate()
    {
        Movement();
        TestCollision();
    }

    public void Controls()
    {
        // A jump sets vertical speed to 25 and lets ContinousJumpForce act for up to JumpTime. Off
        // the ground the same jump is allowed once until the player lands again.
        if (Controller.JumpButtonDown() && isGrounded)
        {
            AudioManager.PlayJump();
            Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x, InitialJumpForce);
            HoldingJump = true;
            Invoke("StopIncreasingJump", JumpTime);
        }
        else if (Controller.JumpButtonDown() && doubleJumping == false)
        {
            AudioManager.PlayJump();
            Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x, InitialJumpForce);
            HoldingJump = true;
            Invoke("StopIncreasingJump", JumpTime);
            doubleJumping = true;
        }

        // Releasing jump ends the boost early and cancels any pending StopIncreasingJump, which
        // would otherwise cut a later jump's boost short.
        if (Controller.JumpButtonUp())
        {
            HoldingJump = false;
            CancelInvoke("StopIncreasingJump");
        }
        if (MainAttack != null && Controller.AttackButton())
        {
            MainAttack.SpawnAttack(transform, this);
        }

        if (CurrentElement != null && Controller.SpecialAttackButton())
        {
            CurrentElement.FireSpecial(gameObject);
        }
        // The aim marker sits 1.6 units along the normalized aim, lowered by 0.32. Aiming right
        // gives an offset of (1.6, -0.32), and zero aim leaves it at (0, -0.32).
        AimPoint.transform.position = transform.position + 1.6f
                                       *
                                       new Vector3(Controller.Aim.normalized.x, Controller.Aim.normalized.y - 0.2f, 0);

    }

    public void Movement()
    {
        if (GameManager.I.ControlsActive)
        {
            // Horizontal speed resets to zero each step, and gravity is applied by hand. At a 0.02
            // s fixed step that removes 2.6 per step, or 1.2 net while the jump boost adds 1.4.
            Rigidbody2D.velocity = new Vector2(0, Rigidbody2D.velocity.y - Gravity * Time.fixedDeltaTime);
            if (Controller.Movement.x < 0)
            {
                HorizontalMove(-1);
            }
            else if (Controller.Movement.x > 0)
            {
                HorizontalMove(1);
            }
            // Over a full 0.3 s hold at 0.02 s steps, 15 steps of net -1.2 take a jump from 25 to
            // about 7 upward.
            if (HoldingJump == true)
            {
                Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x,
                    Rigidbody2D.velocity.y + ContinousJumpForce * Time.fixedDeltaTime);
            }
        }
    }

    public void HorizontalMove(float movement)
    {
        Rigidbody2D.velocity = new Vector2(movement * MoveSpeed, Rigidbody2D.velocity.y);
    }

    public void StopIncreasingJump()
    {
        HoldingJump = false;
    }

    public void KillPlayer(GameObject killer)
    {

        // First throws if the killer is not a listed player's object; both indices pick colour
        // names for the killfeed line.
        int killedPlayer = GameManager.I.PlayerList.IndexOf(GameManager.I.PlayerList.First(c => c.PlayerScript == this));
        int killingPlayer = GameManager.I.PlayerList.IndexOf(GameManager.I.PlayerList.First(c => c.PlayerGameObject == killer));
        GameManager.I.Killfeed.text += "\n" + string.Format("<color={0}>{0}</color>", GameManager.I.PlayerColourNames[killingPlayer]) +
            " killed " + string.Format("<color={0}>{0}</color>", GameManager.I.PlayerColourNames[killedPlayer]);
        AudioManager.PlayDeath();
        GameManager.I.PlayerList.First(c => c.PlayerGameObject == gameObject).PlayerScript.Controller.Vibrate(0.5f, 0.5f, 0.2f);
        Camera.main.GetComponent<CameraFollow>().Targets.Remove(transform);
        Camera.main.GetComponent<CameraFollow>().CamShake(JumpTime, 0.2f);
        // Tagging Dead before the deferred Destroy makes Alive and IsDead report the death in this
        // same frame.
        gameObject.tag = "Dead";
        Destroy(gameObject);
    }

    public void DestroyPlayer()
    {
        Camera.main.GetComponent<CameraFollow>().Targets.Remove(transform);
        gameObject.tag = "Dead";
        Destroy(gameObject);
    }

    private void TestCollision()
    {
        isGrounded = false;
        //Find all ground collisions
        var hits = new System.Collections.Generic.List<RaycastHit2D>();
        // Three short rays start one unit below centre, at the middle and 0.39 to either side. The
        // player counts as grounded if any ray hits something tagged Scene or Attack.
        hits.Add(Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - 1f), Vector2.down, 0.1f));
        hits.Add(Physics2D.Raycast(new Vector2(transform.position.x - 0.39f, transform.position.y - 1f), Vector2.down, 0.1f));
        hits.Add(Physics2D.Raycast(new Vector2(transform.position.x + 0.39f, transform.position.y - 1f), Vector2.down, 0.1f));
        if (hits.Any(c => c.transform != null && (c.transform.gameObject.tag == "Attack" || c.transform.gameObject.tag == "Scene")))
        {
            isGrounded = true;
            doubleJumping = false;
        }
    }

    private void AnimationControl()
    {
        if (GameManager.I.ControlsActive && Controller.Movement != Vector2.zero)
        {
            StateMachine.SetBool("Running", true);
        }
        else
        {
            StateMachine.SetBool("Running", false);
        }

        // The Y animator value is 1 when the player rose since the last frame, -1 when it fell and
        // 0 when it stayed level.
        if (transform.position.y > lastFrameY)
        {
            StateMachine.SetInteger("Y", 1);
        }
        else if (transform.position.y < lastFrameY)
        {
            StateMachine.SetInteger("Y", -1);
        }
        else
        {
            StateMachine.SetInteger("Y", 0);
        }

        StateMachine.SetBool("Grounded", isGrounded);
        lastFrameY = transform.position.y;

        // Facing flips only when the stick passes a 0.2 deadzone; inside the deadzone the last
        // facing is kept.
        if (Controller.LeftThumbstick.x > 0.2f)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (Controller.LeftThumbstick.x < -0.2f)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

}
