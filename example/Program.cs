// The start: does the Unity engine's part for the game's scripts. It builds each scene's objects in
// code, as the engine's scene files would, then plays the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Stands in for the engine's scene loading for the game's scripts: building a scene means creating
// its objects in code and wiring their private fields. The static constructor registers layers and
// build scenes and subscribes Build to every scene load, so Start, a button press or a script's
// scene change each rebuilds the objects and the button table. Each input line is turned by Play
// into a button press or a run of frames with keys held. Screen then reports the button names, or
// in Level1 the positions of player, eagle and camera, the count text and which heart images are
// active.
Host.Start();
Console.WriteLine(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Play(line));
}

public static class Host
{
    /// <summary>
    /// The only words Play accepts as held keys; any other word before the frame count makes the
    /// line unreadable.
    /// </summary>
    private static readonly string[] keys = { "a", "d", "left", "right", "space" };

    /// <summary>
    /// Maps a button name to its press action for the active scene; Build clears it on every load,
    /// so only the current scene's buttons can be clicked or listed.
    /// </summary>
    private static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    private static readonly List<Image> hearts = new List<Image>();

    /// <summary>
    /// Set by BuildLevel and left pointing at the old objects once another scene loads; Screen
    /// reads them only in Level1.
    /// </summary>
    public static GameObject player;
    public static GameObject eagle;
    public static GameObject camera;

    static Host()
    {
        // Appended after the stub's "Default", so the layer numbers are Default 0, Player 1,
        // WorldCollider 2, Ground 3 and Structure 4; the build indices run from menu 0 to won 3.
        LayerMask.layers.AddRange(new[] { "Player", "WorldCollider", "Ground", "Structure" });
        SceneManager.scenesInBuild.AddRange(new[] { "menu", "Level1", "lost", "won" });
        SceneManager.sceneLoaded += Build;
    }

    public static void Start() => SceneManager.LoadScene("menu");

    /// <summary>
    /// Carries out "click NAME", "KEY... N" or "N" and says what the screen then shows.
    /// </summary>
    public static string Play(string line)
    {
        // Repeated spaces are dropped; an empty line gives no words and falls through to the
        // unreadable case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            if (!buttons.TryGetValue(words[1], out Action press))
            {
                // An unknown name runs no frames and leaves the scene as it was.
                return "No button " + words[1] + " here.";
            }
            press();
        }
        else if (words.Length > 0 && int.TryParse(words[^1], out int frames) && words[..^1].All(keys.Contains))
        {
            // For example, "a space 5" holds a and space for 5 frames, and a bare "10" passes the
            // All check with no keys, so it runs 10 idle frames; the keys are released once the
            // frames end.
            Input.heldKeys.UnionWith(words[..^1]);
            // A scene change requested during a frame takes effect at that frame's end, and any
            // remaining frames run in the new scene.
            PlayerLoop.Run(frames);
            Input.heldKeys.Clear();
        }
        else
        {
            return "Can't read '" + line + "'.";
        }
        return Screen();
    }

    public static string Screen()
    {
        string scene = SceneManager.GetActiveScene().name;
        if (scene != "Level1")
        {
            return scene + ": " + string.Join(" ", buttons.Keys);
        }
        // Only the full hearts start active, so a fresh level reports "heart1_full heart2_full".
        IEnumerable<string> shown = hearts.Where(heart => heart.gameObject.activeSelf).Select(heart => heart.gameObject.name);
        return $"Level1: player {At(player)} {player.GetComponent<PlayerController>().countText.text} hearts {string.Join(" ", shown)} eagle {At(eagle)} camera {At(camera)}";
    }

    /// <summary>
    /// Invariant formatting keeps a decimal point whatever the culture, e.g. "(0.00, 0.50)".
    /// </summary>
    private static string At(GameObject gameObject) => FormattableString.Invariant($"({gameObject.transform.position.x:0.00}, {gameObject.transform.position.y:0.00})");

    private static void Build(Scene scene)
    {
        buttons.Clear();
        if (scene.name == "menu")
        {
            buttons["Play"] = new GameObject("Play").AddComponent<MainMenu>().PlayGame;
        }
        else if (scene.name == "Level1")
        {
            BuildLevel();
        }
        else
        {
            buttons["Replay"] = new GameObject("Replay").AddComponent<Replay>().RePlay;
            buttons["Back"] = new GameObject("Back").AddComponent<BackToMainMenu>().Back;
        }
    }

    /// <summary>
    /// Ground from x = -6 to 30, its top at y = 0; the player starts under the platform, which holds
    /// one pickup; the others lie to the right, the bike near the ground's end.
    /// </summary>
    private static void BuildLevel()
    {
        // The out-of-bounds trigger lies below the ground, and the four bounds wall the level off
        // at x from -11 to 37 and y from -6 to 8.
        Place("Ground", 12, -0.5f, 36, 1, layer: "Ground");
        Place("OutOfBounds", 12, -5, 80, 1, "OutOfBounds").isTrigger = true;
        Place("Platform", 0, 1.1f, 4, 0.2f, layer: "Structure");
        Place("LeftBound", -10.5f, 0, 1, 40, layer: "WorldCollider");
        Place("RightBound", 36.5f, 0, 1, 40, layer: "WorldCollider");
        Place("TopBound", 12, 7.5f, 60, 1, layer: "WorldCollider");
        Place("BottomBound", 12, -5.5f, 60, 1, layer: "WorldCollider");
        for (int i = 0; i < 6; i++)
        {
            // The first pickup sits on the platform (top 1.2, half height 0.25, so centre 1.45);
            // the other five lie at x 4, 6, 8, 10 and 12.
            Collider2D pickUp = i == 0 ? Place("PickUp", 1, 1.45f, 0.5f, 0.5f, "PickUp") : Place("PickUp", 2 + 2 * i, 0.5f, 0.5f, 0.5f, "PickUp");
            pickUp.isTrigger = true;
            pickUp.gameObject.AddComponent<Collectable>();
        }

        // The box is 0.5 by 1, so its bottom rests on the ground at y 0 and its top meets the
        // platform's underside at 1.0; the collider uses size alone, so the 0.2 scale does not
        // shrink it.
        player = Place("Player", 0, 0.5f, 0.5f, 1, "Player", "Player").gameObject;
        player.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        player.AddComponent<Rigidbody2D>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.animator = player.AddComponent<Animator>();
        playerController.countText = new GameObject("Count").AddComponent<Text>();
        // Half a unit below the centre is the feet, so this point sits 0.05 under them.
        Set(playerController, "groundCheck", Child(player, 0, -0.55f));
        Set(playerController, "jumpSpeed", 6);
        hearts.Clear();
        foreach (string name in new[] { "heart1_full", "heart1_empty", "heart2_full", "heart2_empty" })
        {
            Image heart = new GameObject(name).AddComponent<Image>();
            heart.gameObject.SetActive(name.EndsWith("full"));
            // The name must match a PlayerController field exactly, since Set finds the field by
            // name.
            Set(playerController, name, heart);
            hearts.Add(heart);
        }

        Collider2D bike = Place("Bike", 27, 0.5f, 1, 1, "Mottorad");
        bike.isTrigger = true;
        Set(bike.gameObject.AddComponent<MotorCycleController>(), "player", player.transform);

        // Starts at (-15, 10), left of and above the bounds; as a trigger it is never stopped by
        // them.
        Collider2D eagleCollider = Place("Eagle", -15, 10, 1, 1, "Eagle");
        eagleCollider.isTrigger = true;
        eagle = eagleCollider.gameObject;
        eagle.AddComponent<SpriteRenderer>();
        eagle.AddComponent<Animator>();
        EagleController eagleController = eagle.AddComponent<EagleController>();
        Set(eagleController, "enemy", player.transform);
        Set(eagleController, "midGroundCheck", Child(eagle, 0, -1));

        camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0.5f, -10);
        CameraController cameraController = camera.AddComponent<CameraController>();
        Set(cameraController, "player", player.transform);
        // These four children mark the view's edges, 8 units across and 4.5 up and down from the
        // camera.
        Set(cameraController, "top", Child(camera, 0, 4.5f));
        Set(cameraController, "right", Child(camera, 8, 0));
        Set(cameraController, "bottom", Child(camera, 0, -4.5f));
        Set(cameraController, "left", Child(camera, -8, 0));
    }

    /// <summary>
    /// Every placed object gets a box collider centred on (x, y); a layer name that is not
    /// registered gives layer -1.
    /// </summary>
    private static Collider2D Place(string name, float x, float y, float width, float height, string tag = "Untagged", string layer = "Default")
    {
        GameObject gameObject = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        gameObject.transform.position = new Vector3(x, y, 0);
        Collider2D collider = gameObject.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    private static Transform Child(GameObject parent, float x, float y)
    {
        Transform child = new GameObject(parent.name + "Child").transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y, 0);
        return child;
    }

    /// <summary>
    /// Sets a [SerializeField] field, as the engine does when it loads a scene.
    /// </summary>
    private static void Set(object component, string field, object value)
    {
        // The field must be a non-public instance field declared under that name, or GetField
        // returns null and SetValue throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
