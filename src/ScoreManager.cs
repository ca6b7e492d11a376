/*
 * Keeps scores in memory as player name to score type to integer, creating entries on first write
 * and answering zero for anything never set. Every method that reads or writes the table calls
 * Init first, so an empty table comes back after Reset nulls it. A change counter rises on every
 * write and on Reset, so a display can compare counters and redraw only when something changed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private Dictionary<string, Dictionary<string, int>> playerScores;

    // Counts the times that a change has occured
    private int changeCounter;

    /// <summary>
    /// Seeds the four colours with zero kills so they appear in the name lists before anyone
    /// scores.
    /// </summary>
    private void Start()
    {
        this.SetScore("Blue", "Kills", 0);
        this.SetScore("Green", "Kills", 0);
        this.SetScore("Yellow", "Kills", 0);
        this.SetScore("Red", "Kills", 0);
    }

    private void Init()
    {
        if (this.playerScores != null)
        {
            return;
        }

        this.playerScores = new Dictionary<string, Dictionary<string, int>>();
    }

    public void Reset()
    {
        this.changeCounter++;
        this.playerScores = null;
    }

    public int GetScore(string username, string scoreType)
    {
        this.Init();

        if (!this.playerScores.ContainsKey(username))
        {
            return 0;
        }

        if (!this.playerScores[username].ContainsKey(scoreType))
        {
            return 0;
        }

        return this.playerScores[username][scoreType];
    }

    public void SetScore(string username, string scoreType, int value)
    {
        this.Init();

        this.changeCounter++;
        if (!this.playerScores.ContainsKey(username))
        {
            this.playerScores[username] = new Dictionary<string, int>();
        }

        this.playerScores[username][scoreType] = value;
    }

    public void ChangeScore(string username, string scoreType, int amount)
    {
        this.Init();

        int score = this.GetScore(username, scoreType);

        this.SetScore(username, scoreType, score + amount);
    }

    public string[] GetPlayerNames()
    {
        this.Init();

        return this.playerScores.Keys.ToArray();
    }

    public string[] GetPlayerNames(string sortingScoreType)
    {
        this.Init();

        // Sorts by the given score, highest first, and a name without that score counts as zero;
        // for example Red 3, Blue 1 and Green unset give Red, Blue, Green.
        return (from n in this.playerScores.Keys orderby this.GetScore(n, sortingScoreType) descending select n).ToArray();
    }

    public int GetChangeCounter()
    {
        return this.changeCounter;
    }
}
