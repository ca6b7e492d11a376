/*
 * Special-attack projectile that sets its velocity every frame from Direction and the speed mods.
 * When it hits a Scene-tagged object, it drops a mine while any remain and plays impact effects.
 * It then bounces off the surface if bounces remain, or destroys itself if none are left.
 */
using UnityEngine;

public class SuperScript : MonoBehaviour
{
    [HideInInspector]
    public int Bounces;

    [HideInInspector]
    public int Mines;

    [HideInInspector]
    public int EnlargeMods;

    [HideInInspector]
    public int SpeedMods;

    [HideInInspector]
    public Vector2 Direction;

    [HideInInspector]
    public GameObject Owner;

    private void Start()
    {
        AudioManager.PlaymainThrow();
        Camera.main.GetComponent<CameraFollow>().CamShake(0.2f, 0.1f);
        // Owner must carry a Player component.
        Owner.GetComponent<Player>().Controller.Vibrate(1, 1, 0.1f);

    }

    void Update()
    {
        // Speed is (2 + SpeedMods) * 3 times Direction: 6 with no mods and 12 with two, for a unit
        // Direction.
        GetComponent<Rigidbody2D>().velocity = Direction * ((2+SpeedMods) * 3);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Scene" && Bounces > 0)
        {
            if (Mines > 0)
            {
                // Each mine reuses this projectile's sprite, credits kills to the same Owner and
                // expires three seconds later.
                var mine = (GameObject) Instantiate(Resources.Load<GameObject>("Mine"), transform.position, Quaternion.identity);
                mine.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                mine.GetComponent<SuperAttackTrigger>().Owner = Owner;
                mine.GetComponent<SuperAttackTrigger>().DestroyTime = Time.time + 3f;
                Mines--;
            }
            AudioManager.PlayImpact();
            Camera.main.GetComponent<CameraFollow>().CamShake(0.2f, 0.1f);
            GameManager.I.ShakeAll(0.5f, 0.5f, 0.2f);
            Vector2 normal = collision.contacts[0].normal.normalized;
            // Reflection d - 2(n·d)n: a projectile moving (1, -1) that hits a floor with normal
            // (0, 1) leaves at (1, 1).
            Direction = -(2 * Vector2.Dot(normal, Direction) * normal - Direction);
            Bounces--;
        }
        else if (collision.gameObject.tag == "Scene")
        {
            if (Mines > 0)
            {
                var mine = (GameObject)Instantiate(Resources.Load<GameObject>("Mine"), transform.position, Quaternion.identity);
                mine.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                mine.GetComponent<SuperAttackTrigger>().Owner = Owner;
                mine.GetComponent<SuperAttackTrigger>().DestroyTime = Time.time + 3f;
                Mines--;
            }
            AudioManager.PlayImpact();
            Camera.main.GetComponent<CameraFollow>().CamShake(0.2f, 0.1f);
            GameManager.I.ShakeAll(0.5f, 0.5f, 0.2f);
            Destroy(gameObject);
        }
    }
}
