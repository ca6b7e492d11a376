/*
 * Trigger pickup that adds a modifier to a touching player's unused current element, choosing the
 * modifier by the pickup's sprite name. It then hides itself and becomes available again seven
 * seconds later.
 */
using UnityEngine;

public class ModPickup : MonoBehaviour
{
    private bool active = true;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Ignored while on cooldown, for anything that is not a player, and for players with no
        // element or with an element already used.
        if (active && other.gameObject.tag == "Player" && other.gameObject.GetComponent<Player>().CurrentElement != null 
            && other.gameObject.GetComponent<Player>().CurrentElement.Used == false)
        {
            AudioManager.PlayPickup();
            Player player = other.gameObject.GetComponent<Player>();
           
            // An unrecognised sprite name only logs an error; the pickup still hides and starts
            // its cooldown.
            string name = gameObject.GetComponent<SpriteRenderer>().sprite.name;
            switch (name)
            {
                case "bounceicon":
                    player.CurrentElement.AddBounce();
                    break;
                case "speedicon":
                    player.CurrentElement.AddSpeed();
                    break;
                case "enlargeicon":
                    player.CurrentElement.AddEnlarge();
                    break;
                case "mineicon":
                    player.CurrentElement.AddMines();
                    break;
                default:
                    Debug.LogError("Wrong name for item pickup: " + gameObject.GetComponent<SpriteRenderer>().sprite.name);
                    break;
            }
            // Zero alpha only hides the sprite and the collider stays, so the active flag is what
            // blocks repeat pickups.
            GetComponent<SpriteRenderer>().color = new Color32(255,255,255,0);

            active = false;
            // Invoke looks up Reset by its name, so renaming that method stops the pickup from
            // coming back.
            Invoke("Reset", 7f);
        }
    }

    private void Reset()
    {
        active = true;
        GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255);
    }
}
