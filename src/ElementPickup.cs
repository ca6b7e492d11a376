/*
 * Gives a player a fresh element and main attack when they touch this pickup, then hides the
 * pickup and brings it back ten seconds later. The element is chosen by the sprite name that Level
 * set from the level file.
 */
using UnityEngine;
using System.Linq;

public class ElementPickup : MonoBehaviour
{
    private bool active = true;

    void OnTriggerEnter2D(Collider2D other) {
        if (this.active && other.gameObject.tag == "Player") {
            // A player may take it only while holding no main attack or after using the current
            // element's special.
            if ((other.gameObject.GetComponent<Player>().MainAttack == null) ||
                (other.gameObject.GetComponent<Player>().CurrentElement != null && 
                other.gameObject.GetComponent<Player>().CurrentElement.Used))
	        {
                AudioManager.PlayPickup();
	            Player playerController = other.gameObject.GetComponent<Player>();

	            switch (gameObject.GetComponent<SpriteRenderer>().sprite.name)
	            {
		            case "rockicon":
			            // First throws if Attacks.txt has no entry with this name. The copy gives
			            // a fresh, unused special with no mods.
			            playerController.CurrentElement = new AttackElement(GameManager.I.Elements.First( c => c.Name == "Rock"));
			            break;
		            case "fireicon":
			            playerController.CurrentElement = new AttackElement(GameManager.I.Elements.First( c => c.Name == "Fire"));
			            break;
		            case "iceicon":
                        playerController.CurrentElement = new AttackElement(GameManager.I.Elements.First(c => c.Name == "Ice"));
			            break;
		            case "lightningicon":
                        playerController.CurrentElement = new AttackElement(GameManager.I.Elements.First(c => c.Name == "Lightning"));
			            break;
		            default:
			            Debug.LogError("Wrong name for item pickup: "+ gameObject.name);
			            break;
	            }
	            // Building a new Attack also resets the shot cooldown.
	            playerController.MainAttack = new Attack(playerController.CurrentElement.MainAttack);
                // Alpha 0 hides the sprite while active stays false; Reset, called by Invoke after
                // 10 seconds, restores both.
                this.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
                this.active = false;
                this.Invoke("Reset", 10);
	        }
        }
    }
    void Reset(){
        this.active = true;
        this.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    }

}
