/*
 * Covers the lobby: what start-up loads, how pads join and choose hats, the ready countdown into a
 * level, and how a level file becomes walls, pickups and starts. Presses are separated by an empty
 * step, so each one counts as new.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : Scene
{
    [Fact]
    public void StartLoadsTheDataAndOpensTheLobby()
    {
        // A single 0.1 s step is enough for start-up to load the elements, music, hats and levels.
        Run("0.1");

        Assert.Equal(new[] { "Rock", "Fire", "Ice", "Lightning" }, Game.Elements.Select(e => e.Name));
        Assert.Equal(1, Count("sound BattleOfKings (loop)"));
        Assert.Equal(1, Count("sound Wind (loop)"));
        Assert.Equal(3, Game.HatSprites.Length);
        Assert.Equal(Directory.GetFiles(Configuration.ConfigurationFolder + "Levels").Length, Game.LevelList.Count);
        Assert.Equal("scene", Game.SceneRoot.name);
        Assert.NotNull(Game.Killfeed);
        Assert.False(Game.Scoreboard.gameObject.activeSelf);
        Assert.Equal(new[] { "Blue", "Green", "Yellow", "Red" }, Camera.main.GetComponent<ScoreManager>().GetPlayerNames());
        Assert.IsType<SetupScene>(Game.CurrentScene);
    }

    [Fact]
    public void AttackEntriesThatAreCommentsOrShortAreSkipped()
    {
        // A fresh temporary data folder means LoadAttacks reads only the file written here.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Configuration.ConfigurationFolder);
        File.WriteAllText(Configuration.ConfigurationFolder + "Attacks.txt",
            "Rock, true, 1, 1, false, false, 1, 1, 1;\n//Fire, false, 1, 1, false, false, 1, 1, 1;\nIce, true, 1;\n");

        // Of the three lines, only Rock, with nine fields, is kept. The Fire line is commented out
        // and the Ice line has just three fields.
        Assert.Equal(new[] { "Rock" }, Configuration.LoadAttacks().Select(e => e.Name));
    }

    [Fact]
    public void StartJoinsPadsOnTheLobbySpotsInJoinOrder()
    {
        // Pad 2 joins first, then pads 0, 1 and 3 in the same step, which join in pad order.
        Run("0.1", "0.3 2:Start", "0.1", "0.1 0:Start 1:Start 3:Start", "0.5");

        Assert.Equal(new[] { 2, 0, 1, 3 }, Game.PlayerList.Select(p => p.Controller.ControllerNumber));
        // Spots by join order are top left, top right, bottom left and bottom right. After 0.5 s
        // each player sits 0.5 to 0.6 below his spot's y.
        float[] spotX = { -10, 10, -10, 10 }, spotY = { 10, 10, -10, -10 };
        for (int i = 0; i < 4; i++)
        {
            Transform player = Joined(i).PlayerGameObject.transform;
            Assert.Equal(spotX[i], player.position.x);
            Assert.InRange(player.position.y, spotY[i] - 0.6f, spotY[i] - 0.5f);
            Assert.Equal((Color)Game.PlayerColours[i], player.FindChild("AimPoint").GetComponent<SpriteRenderer>().color);
            Assert.Same(Game.HatSprites.Last(), player.GetChild(1).GetComponent<SpriteRenderer>().sprite);
            // The held Start that joined him did not ready him.
            Assert.Equal(2, player.childCount);
        }
        Assert.Equal(new[] { "Blue", "Green", "Yellow", "Red" }, Game.PlayerColourNames);
    }

    [Fact]
    public void StartAgainAddsNoSecondProfileForAPad()
    {
        // The empty step releases Start, so the second Start is a fresh press. It adds the ready
        // marker as a third child, not a second profile.
        Run("0.1 0:Start", "0.1", "0.1 0:Start", "0.1");

        Assert.Single(Game.PlayerList);
        Assert.Equal(3, Joined(0).PlayerGameObject.transform.childCount);
    }

    [Fact]
    public void BackGivesTheNextHatWrappingToTheFirst()
    {
        // The first Back wraps from the last of the three hats to hat 0. The next Back gives hat 1
        // and also changes the hat child's sprite.
        Run("0.1 0:Start", "0.1", "0.1 0:Back", "0.1");
        Assert.Same(Game.HatSprites[0], Joined(0).HatSprite);

        Run("0.1 0:Back", "0.1");
        Assert.Same(Game.HatSprites[1], Joined(0).HatSprite);
        Assert.Same(Game.HatSprites[1], Joined(0).PlayerGameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void AllReadyStartsALevelThreeSecondsLater()
    {
        // Both players are ready after the third step. About 2.9 s later the lobby is still open,
        // and 0.3 s after that the play scene has begun, with the ready markers and lobby
        // platforms gone.
        Run("0.1 0:Start 1:Start", "0.1", "0.1 0:Start 1:Start", "2.8");
        Assert.All(Game.PlayerList, p => Assert.Equal("Ready(Clone)", p.PlayerGameObject.transform.GetChild(2).name));
        Assert.IsType<SetupScene>(Game.CurrentScene);

        Run("0.3");
        Assert.IsType<PlayScene>(Game.CurrentScene);
        Assert.All(Game.PlayerList, p => Assert.Equal(2, p.PlayerGameObject.transform.childCount));
        Assert.DoesNotContain(Enumerable.Range(0, Game.SceneRoot.transform.childCount), i => Game.SceneRoot.transform.GetChild(i).name == "Platform");
    }

    [Fact]
    public void OneReadyPlayerOrAnUnreadyStopsTheCountdown()
    {
        Run("0.1 0:Start", "0.1", "0.1 0:Start", "3.5");
        Assert.IsType<SetupScene>(Game.CurrentScene);

        // Player 0 presses Start one second after player 1 readies. This unreadies player 0 and
        // drops his marker, so no level starts.
        Run("0.1 1:Start", "0.1", "0.1 1:Start", "1", "0.1 0:Start", "3");
        Assert.IsType<SetupScene>(Game.CurrentScene);
        Assert.Equal(2, Joined(0).PlayerGameObject.transform.childCount);
    }

    [Fact]
    public void ALevelFileBecomesWallsStartsAndPickups()
    {
        Begin();

        GameObject[] placed = Enumerable.Range(0, Game.SceneRoot.transform.childCount).Select(i => Game.SceneRoot.transform.GetChild(i).gameObject).ToArray();
        string[] walls = placed.Where(o => o.tag == "Scene").Select(o => o.name).ToArray();
        // The loaded level is found by matching the names of its Static entries, in order, against
        // the Scene-tagged objects that were placed.
        Level level = Game.LevelList.Single(l => l.Elements.Where(e => e.StartsWith("Static")).Select(e => e.Split(',')[1]).SequenceEqual(walls));
        // ItemSpawns fields give the icon name, then x and y. Only the four element icons get an
        // ElementPickup.
        foreach (string[] item in level.Elements.Where(e => e.StartsWith("ItemSpawns")).Select(e => e.Split(',')))
        {
            GameObject pickup = Pickup(item[1]);
            Assert.Equal(new Vector3(float.Parse(item[2], CultureInfo.InvariantCulture), float.Parse(item[3], CultureInfo.InvariantCulture)), pickup.transform.position);
            Assert.Equal(new[] { "rockicon", "fireicon", "iceicon", "lightningicon" }.Contains(item[1]), pickup.GetComponent<ElementPickup>() != null);
        }
        float[] starts = level.Elements.Where(e => e.StartsWith("PlayerSpawns")).Select(e => level.PositionFromParameter(e.Split(',')).x).ToArray();
        Assert.All(Game.PlayerList, p => Assert.Contains(p.PlayerGameObject.transform.position.x, starts));
    }

    [Fact]
    public void EveryPlayerStartsOnADifferentStart()
    {
        Begin(4);

        Assert.Equal(4, Game.PlayerList.Select(p => p.PlayerGameObject.transform.position.x).Distinct().Count());
    }
}
