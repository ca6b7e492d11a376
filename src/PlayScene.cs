/*
 * Round loop for a match. Once at most one player remains, it shows the scoreboard and awards a
 * point to survivors one second later. After LevelChangeDelay it clears the level and spawns a
 * random one.
 */
using System.Linq;
using UnityEngine;

public class PlayScene : BaseScene
{
    public const float LevelChangeDelay = 3f;

    public bool Spawning;

    public bool Awarded;

    public float NextLevelTime;

    public float PointTime;

    public override void Start()
    {
        DespawnLevel();
        SpawnRandomLevel();
    }

    public override void Update()
    {
        // Example: the second-last player dies at t=10, so survivors score once Time.time passes
        // 11 and the next level spawns once it passes 13.
        if (!Spawning && PlayersAlive() <= 1)
        {
            NextLevelTime = Time.time + LevelChangeDelay;
            PointTime = Time.time + 1;
            Spawning = true;
            GameManager.I.Scoreboard.gameObject.SetActive(true);
        }
        if (Spawning && !Awarded && Time.time > PointTime)
        {
            AwardPoints();
            Awarded = true;
        }
        if (Spawning && Time.time > NextLevelTime)
        {
            DespawnLevel();
            SpawnRandomLevel();
            Spawning = false;
        }
    }

    public void SpawnRandomLevel()
    {

        // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
        // picked; LevelList must not be empty.
        GameManager.I.LevelList[Random.Range(0, GameManager.I.LevelList.Count)].SpawnLevel();
        Spawning = false;
        Awarded = false;
        GameManager.I.Scoreboard.gameObject.SetActive(false);
    }

    public int PlayersAlive()
    {
        // Counts only non-null objects, so a killed player still counts until its deferred Destroy
        // completes; AwardPoints also checks the Dead tag.
        return GameManager.I.PlayerList.Count(profile => profile.PlayerGameObject != null);
    }

    public void AwardPoints()
    {
        foreach (Profile player in GameManager.I.PlayerList.Where(c => !c.IsDead()))
        {
            player.AwardPoint();
        }
    }
}
