/*
 * Follows a round from a kill to the next level, and checks the scoreboard, the score table on the
 * main camera, and the camera's depth and shake. Kills are made by calling KillPlayer on the
 * victim, with the killer as the argument.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Scene
{
    private static CameraFollow Follow
    {
        get { return Camera.main.GetComponent<CameraFollow>(); }
    }

    private static ScoreManager Scores
    {
        get { return Camera.main.GetComponent<ScoreManager>(); }
    }

    [Fact]
    public void AKillIsReportedAndTheSurvivorScoresBeforeTheNextLevel()
    {
        Begin();
        GameObject blue = Joined(0).PlayerGameObject, green = Joined(1).PlayerGameObject;
        // Green is the victim and blue the killer.
        green.GetComponent<Player>().KillPlayer(blue);

        Assert.Equal("\n<color=Blue>Blue</color> killed <color=Green>Green</color>", Game.Killfeed.text);
        Assert.Equal(1, Count("sound Death"));
        // The victim's pad, 1, rumbles at 0.5, and he leaves the camera's targets.
        Assert.Equal(1, Count("rumble pad 1: 0.5 0.5"));
        Assert.DoesNotContain(green.transform, Follow.Targets);
        Run("0.1");
        Assert.True(Game.Scoreboard.gameObject.activeSelf);

        // One second later the last one standing scores and gets a OneUp marker. Two more seconds
        // bring a fresh level with new player objects, all alive, an empty killfeed and a hidden
        // scoreboard.
        Run("1");
        Assert.Equal(new[] { 1, 0 }, Game.PlayerList.Select(p => p.Points));
        Assert.Equal("OneUp(Clone)", blue.transform.GetChild(2).name);
        Assert.Equal(1, Count("sound OneUp"));

        Run("2");
        Assert.True(blue == null);
        Assert.All(Game.PlayerList, p => Assert.True(p.Alive));
        Assert.Equal(string.Empty, Game.Killfeed.text);
        Assert.False(Game.Scoreboard.gameObject.activeSelf);
    }

    [Fact]
    public void TheRoundEndsWithOnePlayerLeftAndNoneScoresWhenNoneIsLeft()
    {
        Begin(3);
        Joined(1).PlayerScript.KillPlayer(Joined(0).PlayerGameObject);
        Run("1.2");
        Assert.False(Game.Scoreboard.gameObject.activeSelf);

        Joined(2).PlayerScript.KillPlayer(Joined(0).PlayerGameObject);
        // Player 0 kills player 2 and then himself, so nobody is left and nobody scores.
        Joined(0).PlayerScript.KillPlayer(Joined(0).PlayerGameObject);
        Run("0.1");
        Assert.True(Game.Scoreboard.gameObject.activeSelf);
        Run("1");
        Assert.All(Game.PlayerList, p => Assert.Equal(0, p.Points));
    }

    [Fact]
    public void TheScoreboardListsThePointsAndTabShowsOrHidesIt()
    {
        Run("0.1 0:Start 1:Start", "0.1");
        Joined(1).Points = 2;
        // A Tab press shows one line per player, with his coloured name and points. The next fresh
        // press hides it.
        Run("0.1 Tab");
        Assert.Equal("<color=Blue>Blue</color> score: 0\n<color=Green>Green</color> score: 2\n", Game.Scoreboard.text);

        Run("0.1", "0.1 Tab");
        Assert.False(Game.Scoreboard.gameObject.activeSelf);
    }

    [Fact]
    public void TheScoreTableSetsGetsAndChangesScores()
    {
        Run("0.1");
        Scores.SetScore("Red", "Kills", 2);
        Scores.ChangeScore("Red", "Kills", 3);
        // Changing a name that is not yet in the table adds it at the end.
        Scores.ChangeScore("Pink", "Kills", 1);

        Assert.Equal(5, Scores.GetScore("Red", "Kills"));
        Assert.Equal(new[] { "Blue", "Green", "Yellow", "Red", "Pink" }, Scores.GetPlayerNames());
    }

    [Fact]
    public void TheScoreTableSortsAnswersZeroWhenUnsetCountsChangesAndResets()
    {
        Run("0.1");
        int changes = Scores.GetChangeCounter();
        Scores.SetScore("Green", "Kills", 1);
        Scores.SetScore("Yellow", "Kills", 4);
        Scores.SetScore("Pink", "Deaths", 1);

        // Names are sorted by most kills. Blue and Red are tied at 0 and keep their order, and
        // Pink, with no Kills entry, counts as 0.
        Assert.Equal(new[] { "Yellow", "Green", "Blue", "Red", "Pink" }, Scores.GetPlayerNames("Kills"));
        Assert.Equal("Pink", Scores.GetPlayerNames("Deaths")[0]);
        Assert.Equal(0, Scores.GetScore("Blue", "Assists"));
        Assert.Equal(0, Scores.GetScore("Nobody", "Kills"));
        // Each of the three SetScore calls adds one change, and Reset adds one more.
        Assert.Equal(changes + 3, Scores.GetChangeCounter());

        Scores.Reset();
        Assert.Empty(Scores.GetPlayerNames());
        Assert.Equal(changes + 4, Scores.GetChangeCounter());
    }

    [Fact]
    public void TheCameraEasesToItsTargetsBacksOutWithTheSpreadAndShakes()
    {
        Run("0.1 0:Start 1:Start", "3");
        Vector3 centre = (Joined(0).PlayerGameObject.transform.position + Joined(1).PlayerGameObject.transform.position) / 2;
        // Two players at rest put the camera within 0.1 of their midpoint at depth -300.
        Assert.Equal(-300, Follow.TargetDepth);
        Assert.InRange(Vector3.Distance(centre + new Vector3(0, 0, -300), Camera.main.transform.position), 0, 0.1f);

        // Magnitude 0.4 for 0.3 s: the shake is still on at 0.2 s and off by 0.3 s.
        Follow.CamShake(0.4f, 0.3f);
        Run("0.2");
        Assert.Equal(0.4f, Follow.ShakeMagnitude);
        Run("0.1");
        Assert.Equal(0, Follow.ShakeMagnitude);
    }

    [Fact]
    public void TheCameraDepthIsClamped()
    {
        // Depth stays between -350 and -200. No players give -350, one player gives -200, and a
        // player moved to (40, 10) pushes it back out to -350.
        Run("0.1");
        Assert.Equal(-350, Follow.TargetDepth);
        Run("0.1 0:Start", "0.1");
        Assert.Equal(-200, Follow.TargetDepth);
        Run("0.1 1:Start", "0.1");
        Joined(1).PlayerGameObject.transform.position = new Vector3(40, 10);
        Run("0.02");
        Assert.Equal(-350, Follow.TargetDepth);
    }
}
