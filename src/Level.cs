/*
 * Builds a level from its cleaned entries, each of the form kind, name, x, y and an optional
 * prefab. Static entries become wall objects, PlayerSpawns entries collect start points, and
 * ItemSpawns entries become pickups. Once everything is placed, every player without a live object
 * is spawned at a distinct random start.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Level
{
    #region Unchanging Attributes

    public readonly string Name;
    public readonly string[] Elements;

    #endregion

    #region Public Methods

    public Level(string name, string[] elements)
    {
        this.Name = name;
        this.Elements = elements;
    }

    /// <summary>
    /// Generates a level from scratch
    /// </summary>
    public void SpawnLevel()
    {
        List<Vector2> playerStarts = new List<Vector2>();

        foreach (string element in this.Elements)
        {
            // If it gets a '' for some reason, just skip this line
            if (element == string.Empty)
            {
                continue;
            }

            string[] elementParameters = element.Split(',');

            if (elementParameters[0] == "Static")
            {
                GameObject elementSpawned = GameObject.Instantiate(Resources.Load<GameObject>("Level/Static/" + elementParameters[4]));
                elementSpawned.name = elementParameters[1];
                elementSpawned.transform.position = this.PositionFromParameter(elementParameters);
                elementSpawned.transform.parent = GameManager.I.SceneRoot.transform;
                // The Scene tag is what AttackScript checks to treat a hit as a wall hit.
                elementSpawned.tag = "Scene";
            }
            else if (elementParameters[0] == "PlayerSpawns")
            {
                playerStarts.Add(this.PositionFromParameter(elementParameters));
            }
	        else if (elementParameters[0] == "ItemSpawns")
	        {
                string type;
                // The four element icon names get an element pickup and any other name gets a mod
                // pickup. The sprite is set from the same name, and ElementPickup later reads it
                // to choose the element.
                if ((elementParameters[1].Equals("rockicon")) || (elementParameters[1].Equals("iceicon")) || (elementParameters[1].Equals("lightningicon")) || (elementParameters[1].Equals("fireicon")))
                {
                    type = "ElementPickup";
                }
                else
                {
                    type = "ModPickup";
                }
                GameObject spawnedPickup = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>(type), this.PositionFromParameter(elementParameters), Quaternion.identity);
		        spawnedPickup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Level/Pickups/" + elementParameters[1]);
		        spawnedPickup.transform.parent = GameManager.I.SceneRoot.transform;
	        }
        }

        foreach (Profile player in GameManager.I.PlayerList)
        {
            // Only players with a missing object or one tagged Dead are placed, so living players
            // keep their position.
            if (player.PlayerGameObject == null || player.PlayerGameObject.Equals(null) || player.PlayerGameObject.tag == "Dead")
            {
                int newSpawn = Random.Range(0, playerStarts.Count);
                player.SpawnPlayer(playerStarts[newSpawn]);
                // Removing the used start keeps two players from sharing one, so there must be at
                // least as many starts as players to respawn.
                playerStarts.RemoveAt(newSpawn);
            }
        }
    }

    public Vector3 PositionFromParameter(string[] parameterStrings)
    {
        return new Vector3((float)System.Convert.ToDouble(parameterStrings[2], CultureInfo.InvariantCulture), (float)System.Convert.ToDouble(parameterStrings[3], CultureInfo.InvariantCulture));
    }

    #endregion
}
