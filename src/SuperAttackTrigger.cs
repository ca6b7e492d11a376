/*
 * Lethal trigger, used for mines, that kills any player other than its Owner on contact and
 * removes itself at DestroyTime.
 */
using UnityEngine;

public class SuperAttackTrigger : MonoBehaviour
{
    [HideInInspector]
    public GameObject Owner;
    [HideInInspector]
    public float DestroyTime;

    void Update()
    {
        // A DestroyTime of 0.1 or less, including the default 0, means the trigger never expires.
        if (DestroyTime > 0.1f && Time.time > DestroyTime)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && other.gameObject != Owner)
        {
            other.gameObject.GetComponent<Player>().KillPlayer(Owner);
        }
    }
}
