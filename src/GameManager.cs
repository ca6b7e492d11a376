/*
 * Persistent singleton that owns shared game state and drives the frame loop. Awake loads the
 * attack elements, and Start loads hats, levels, the UI texts and the lobby scene. Each Update
 * forwards to the current scene, then polls the controllers and refreshes the scoreboard. Scenes
 * swap themselves by assigning CurrentScene, and other classes reach this object through Instance
 * or I. PlayerList order matters, since a profile's index picks its colour and colour name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public BaseScene CurrentScene;

    [HideInInspector]
    public GameObject SceneRoot;

    [HideInInspector]
    public AttackElement[] Elements;

    [HideInInspector]
    public List<Level> LevelList;

    [HideInInspector]
    public List<Profile> PlayerList = new List<Profile>();

    [HideInInspector]
    public Color32[] PlayerColours;

    [HideInInspector]
    public string[] PlayerColourNames;

    [HideInInspector]
    public Sprite[] HatSprites;

    [HideInInspector]
    public bool ControlsActive = true;

    [HideInInspector]
    public Text Killfeed;

    [HideInInspector]
    public Text Scoreboard;

    private static GameManager instance;

    public int LivePlayerCount
    {
        // Counts profiles whose player object exists and is not tagged Dead, so a player killed
        // this frame already drops out.
        get { return PlayerList.Count(profile => profile.Alive); }
    }

    public static GameManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Short alias of Instance that returns the same static field.
    /// </summary>
    public static GameManager I
    {
        get { return instance; }
    }

    private void SingletonAssign()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        instance = this;
    }

    private void Awake()
    {
        SingletonAssign();
        // Loaded in Awake so that Elements is ready before any Start method runs.
        Elements = Configuration.LoadAttacks();
    }

    private void Start()
    {
        AudioManager.PlayBattleOfKings();
        AudioManager.PlayWind();
        // These names line up by index with PlayerColours and with PlayerList positions, so the
        // profile at index 2 is Yellow and gets the third colour. The names also serve as
        // rich-text colour tags in the killfeed and scoreboard.
        PlayerColourNames = new[] {"Blue", "Green", "Yellow", "Red"};
        PlayerColours = new[]
        {
            new Color32(75, 145, 246, 255),
            new Color32(59, 178, 94, 255),
            new Color32(252, 196, 3, 255),
            new Color32(237, 77, 61, 255)
        };
        Configuration.LoadHats();
        Configuration.LoadLevels();
        // These lookups must finish before any scene Update runs, because scenes read SceneRoot,
        // Killfeed and Scoreboard.
        SceneRoot = GameObject.Find("scene");
        Killfeed = GameObject.Find("Killfeed").GetComponent<Text>();
        Scoreboard = GameObject.Find("Scoreboard").GetComponent<Text>();
        Scoreboard.gameObject.SetActive(false);
        CurrentScene = new SetupScene();
        Camera.main.GetComponent<ScoreManager>().SetScore("Blue", "Kills", 0);
        Camera.main.GetComponent<ScoreManager>().SetScore("Green", "Kills", 0);
        Camera.main.GetComponent<ScoreManager>().SetScore("Yellow", "Kills", 0);
        Camera.main.GetComponent<ScoreManager>().SetScore("Red", "Kills", 0);
    }

    private void Update()
    {
        // The scene updates first, so a scene swap made inside it takes effect from the next
        // frame's call.
        CurrentScene.Update();
        UpdateController();
        UpdateScoreboard();
    }

    public void UpdateScoreboard()
    {
        if (Scoreboard.gameObject.activeInHierarchy)
        {
            string output = string.Empty;
            foreach (Profile player in PlayerList)
            {
                // Each line reads like "Blue score: 3" with the name coloured; the name comes from
                // the profile's list index.
                output += string.Format("<color={0}>{0}</color> score: {1}\n",
                    I.PlayerColourNames[I.PlayerList.IndexOf(player)],
                    player.Points);
            }
            Scoreboard.text = output;
        }
    }

    public void UpdateController()
    {
        foreach (Profile player in PlayerList)
        {
            player.Controller.UpdateState();
        }
    }

    public void ShakeAll(float left, float right, float duration)
    {
        foreach (Profile player in PlayerList)
        {
            player.PlayerScript.Controller.Vibrate(left, right, duration);
        }
    }
}
