/*
 * Per-controller player slot that lasts between levels and holds points, hat and colour. It spawns
 * a fresh Player object whose colour comes from the slot's position in GameManager's PlayerList.
 */
using UnityEngine;

public class Profile
{
    public readonly ControllerClass Controller;

    public Player PlayerScript;

    public GameObject PlayerGameObject;

    public Sprite HatSprite;

    public int Points;

    public Color PlayerColor;

    public Profile(int controllerNumber)
    {
        Controller = new ControllerClass(controllerNumber);
    }

    public bool Alive
    {
        // Exact complement of IsDead: a null object, or one tagged Dead, counts as dead.
        get { return PlayerGameObject != null && PlayerGameObject.tag != "Dead"; }
    }

    public GameObject SpawnPlayer(Vector2 position)
    {
        PlayerGameObject = (GameObject)Object.Instantiate(Resources.Load("Player"), position, Quaternion.identity);
        PlayerGameObject.AddComponent<Player>();
        PlayerGameObject.GetComponent<Player>().Controller = Controller;
        // Each controller gets its own layer, 10 plus its number, so controller 2 uses layer 12.
        PlayerGameObject.layer = 10 + Controller.ControllerNumber;
        PlayerScript = PlayerGameObject.GetComponent<Player>();
        PlayerColor = GameManager.I.PlayerColours[GameManager.I.PlayerList.IndexOf(this)];
        PlayerGameObject.transform.FindChild("AimPoint").GetComponent<SpriteRenderer>().color = PlayerColor;
        // Child 1 of the Player prefab holds the hat sprite.
        PlayerGameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = HatSprite;
        return PlayerGameObject;
    }

    public bool IsDead()
    {
        return PlayerGameObject == null || PlayerGameObject.tag == "Dead";
    }

    public void AwardPoint()
    {
        AudioManager.PlayOneUp();
        Points++;
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("OneUp"));
        // Needs a live player object. The marker sits two units above it, with its X scale
        // matching the player's facing.
        go.transform.parent = PlayerGameObject.transform;
        go.transform.localPosition = new Vector3(0, 2, 0);
        go.transform.localScale = new Vector3(go.transform.parent.localScale.x , 1, 1);
    }
}
