/*
 * Lobby scene: gamepads join by pressing Start, players toggle ready with Start and cycle hats
 * with Select. Once at least two players are all ready, a three-second countdown switches
 * GameManager to a PlayScene. Any join or ready change cancels the countdown by setting changeTime
 * to zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;

public class SetupScene : BaseScene
{
    /// <summary>
    /// Zero means no countdown; otherwise it holds the time at which NextLevel runs. Example: all
    /// players ready at t=20 sets 23, and the level starts once Time.time passes 23.
    /// </summary>
    private float changeTime;

    /// <summary>
    /// Indexed by the player count just after a join, so the first player spawns at (-10, 10) and
    /// slot 0 is never used; five entries cover four players.
    /// </summary>
    private int[] spawnX = {0, -10, 10 , -10, 10 };
    private int[] spawnY = { 0, 10, 10, -10, -10 };

    private List<Profile> ReadyPlayers = new List<Profile>();

    public override void Start()
    {
     
    }

    public override void Update()
    {
        if (changeTime > 0.1f && changeTime < Time.time)
        {
            NextLevel();
        }

        // CheckReady runs before CheckJoin, so a profile added this frame is not checked for ready
        // until the next frame.
        CheckReady();
        CheckJoin();
        HatChange();
        CheckStart();
    }

    private void CheckJoin()
    {
        for (int i = 0; i < 10; i++)
        {
            PlayerIndex playerIndex = (PlayerIndex) i;
            GamePadState state = GamePad.GetState(playerIndex);
            if (state.IsConnected)
            {
                if (state.Buttons.Start == ButtonState.Pressed
                    && GameManager.I.PlayerList.All(c => c.Controller.ControllerNumber != i))
                {
                    changeTime = 0;
                    Debug.Log("Spawned Player " + i);
                    GameManager.I.PlayerList.Add(new Profile(i));
                    GameManager.I.PlayerList.First(c => c.Controller.ControllerNumber == i).HatSprite =
                        GameManager.I.HatSprites.Last();
                    GameManager.I.PlayerList.First(c => c.Controller.ControllerNumber == i).SpawnPlayer(
                        new Vector2(spawnX[GameManager.I.PlayerList.Count], spawnY[GameManager.I.PlayerList.Count]));
                }
            }
        }
    }

    private void CheckReady()
    {
        foreach (Profile profile in GameManager.I.PlayerList)
        {
            if (ReadyPlayers.Contains(profile))
            {
                if (profile.Controller.GetButtonDown("Start"))
                {
                    // Child 2 is the Ready marker, added after the prefab's child 0 and hat child
                    // 1.
                    Object.Destroy(profile.PlayerGameObject.transform.GetChild(2).gameObject);
                    ReadyPlayers.Remove(profile);
                    changeTime = 0;
                }
            }
            else if (profile.Controller.GetButtonDown("Start"))
            {
                GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Ready"));
                go.transform.parent = profile.PlayerGameObject.transform;
                ReadyPlayers.Add(profile);
                go.transform.localPosition = new Vector3(0, 2, 0);
                changeTime = 0;
            }
        }
    }

    private void CheckStart()
    {
        // The changeTime < 1 check keeps a running countdown from being pushed back every frame.
        if (ReadyPlayers.Count > 1 && ReadyPlayers.Count == GameManager.I.PlayerList.Count && changeTime < 1f)
        {
            changeTime = Time.time + 3f;
        }
    }

    private void HatChange()
    {
        foreach (Profile profile in GameManager.I.PlayerList)
        {
            if (profile.Controller.GetButtonDown("Select"))
            {
                // A hat missing from HatSprites gives -1, so the next press picks hat 0; from the
                // last hat the index wraps around to 0.
                int index = System.Array.IndexOf(GameManager.I.HatSprites, profile.HatSprite);
                index++;
                if (index == GameManager.I.HatSprites.Length)
                {
                    index = 0;
                }
                profile.HatSprite = GameManager.I.HatSprites[index];
                profile.PlayerGameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = GameManager.I.HatSprites[index];
            }
        }
    }

    private void NextLevel()
    {
        foreach (Profile profile in GameManager.I.PlayerList)
        {
            // Every profile is ready when the countdown ends, so child 2 is each one's Ready
            // marker.
            Object.Destroy(profile.PlayerGameObject.transform.GetChild(2).gameObject);
        }
        // The PlayScene constructor runs its Start at once, calling DespawnLevel and spawning a
        // random level; the rest of this Update still runs on this scene.
        GameManager.I.CurrentScene = new PlayScene();
    }
}
