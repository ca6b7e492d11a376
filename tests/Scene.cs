using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scene as the host builds it and plays it with input-script lines.
/// </summary>
public abstract class Scene
{
    protected readonly StringWriter Log = new StringWriter();

    protected Scene()
    {
        // The data files write numbers with a dot, which they must keep under a comma culture.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        System.Console.SetOut(Log);
        Host.Start();
    }

    protected static GameManager Game
    {
        get { return GameManager.I; }
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    /// <summary>
    /// Pads 0 to count-1 join, ready, and wait out the countdown to the first level.
    /// </summary>
    protected static void Begin(int count = 2)
    {
        string start = string.Join(" ", Enumerable.Range(0, count).Select(pad => pad + ":Start"));
        Run("0.1 " + start, "0.1", "0.1 " + start, "3.1");
    }

    protected static Profile Joined(int index)
    {
        return Game.PlayerList[index];
    }

    protected static void Place(int index, float x, float y = -8.5f)
    {
        Joined(index).PlayerGameObject.transform.position = new Vector3(x, y);
    }

    protected static GameObject Pickup(string icon)
    {
        return Enumerable.Range(0, Game.SceneRoot.transform.childCount).Select(i => Game.SceneRoot.transform.GetChild(i).gameObject)
            .Single(o => o.GetComponent<SpriteRenderer>() != null && o.GetComponent<SpriteRenderer>().sprite.name == icon);
    }

    /// <summary>
    /// Puts a player on a pickup and lets one step of physics pass.
    /// </summary>
    protected static void Take(int index, string icon)
    {
        Place(index, Pickup(icon).transform.position.x);
        Run("0.04");
    }

    protected int Count(string text)
    {
        return Log.ToString().Split('\n').Count(line => line.EndsWith(text));
    }
}
