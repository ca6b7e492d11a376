/*
 * Base for the lobby and play scenes: GameManager calls Update each frame on whichever scene is
 * current, and DespawnLevel clears players, attacks and level objects before a new level spawns.
 */
using UnityEngine;

public abstract class BaseScene
{
    public abstract void Start();
    public abstract void Update();

    public BaseScene()
    {
        // This is a virtual call from the constructor: the subclass's field initializers have
        // already run, but its constructor body has not.
        Start();
    }

    public void DespawnLevel()
    {
        for (int i = 0; i < GameManager.Instance.SceneRoot.transform.childCount; i++)
        {
            foreach (var player in GameObject.FindGameObjectsWithTag("Player"))
            {
                player.GetComponent<Player>().DestroyPlayer();
            }
            foreach (var attack in GameObject.FindGameObjectsWithTag("Attack"))
            {
                Object.Destroy(attack);
            }
            Object.Destroy(GameManager.Instance.SceneRoot.transform.GetChild(i).gameObject);
        }
        GameManager.I.Killfeed.text = string.Empty;
    }
}
