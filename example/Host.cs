// The host's part of the engine: the build settings, each scene built in code and wired as its
// scene file would be, and a player that runs from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Host holds no fields of its own, so everything it reads or changes lives in the engine's static
/// classes; that is why Start resets them before each play.
/// </summary>
public static class Host
{
    // methods
    public static void Main()
    {
        Start();
        string line;
        // Reading stops at the end of input, or once Application.Quit has set hasQuit; the flag is
        // checked first, so no further line is read after quitting.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Execute returns either nothing or text that ends in a newline, so Write needs no
            // line break of its own.
            Console.Write(Execute(line));
        }
    }

    // A player starts at scene 0 in real time, the mouse mid-screen.
    public static void Start()
    {
        // LoadScene leaves Time.timeScale as it is, so a game that ended at time scale 0 would
        // stay frozen without this reset.
        Time.timeScale = 1f;
        Application.hasQuit = Input.leftButtonHeld = false;
        // (400, 300) is the centre of the 800 × 600 screen that Camera.ScreenToWorldPoint maps, so
        // the pointer starts over the camera's own x and y.
        Input.mousePosition = new Vector3(400f, 300f);
        // The builder must be set before LoadScene, because PlayerLoop.Load calls it.
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(0);
    }

    public static string Execute(string line)
    {
        // The appended empty word means words[1] exists for one-word commands and an empty line
        // yields the word "". So "click" alone fails the button check and "run" alone fails
        // int.Parse, where it would otherwise index past the end.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        try
        {
            switch (words[0])
            {
                // GameObject.Find returns inactive objects too. The activeInHierarchy test keeps
                // the level's Menu, which sits under the inactive EndCanvas, from taking clicks.
                // An unknown button or a hidden menu ends as "not understood".
                case "click" when new[] { "PlayGame", "ReturnToMenu", "QuitGame" }.Contains(words[1]) && GameObject.Find("Menu") is GameObject menu && menu.activeInHierarchy:
                    menu.SendMessage(words[1]);
                    return "";
                case "mouse":
                    // These are screen pixels, not world units; for example, "mouse 600 300" is 2
                    // units right of the camera.
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    return "";
                case "press" or "release":
                    Input.leftButtonHeld = words[0] == "press";
                    return "";
                case "run":
                    // A count of 0 or less runs no frame, and a non-number throws FormatException,
                    // which is reported as not understood.
                    for (int frame = int.Parse(words[1]); frame > 0; frame--)
                    {
                        PlayerLoop.RunFrame();
                    }
                    return "";
                // The when clause guards both words. If either name finds no object, or finds one
                // without a Collider2D, the line is not understood.
                case "touch" or "leave" when Get<Collider2D>(words[1]) is Collider2D a && Get<Collider2D>(words[2]) is Collider2D b:
                    Touch(a, b, words[0] == "touch");
                    return "";
                case "show":
                    return Show();
                case "":
                    return "";
            }
        }
        catch (FormatException)
        {
        }
        // Reached by an unknown command, by a failed when clause, or by a number that float.Parse
        // or int.Parse rejects.
        return "not understood: " + line + "\n";
    }

    // As in Unity: where either collider is a trigger both get trigger messages, else collision
    // messages; an inactive object or a disabled collider touches nothing.
    private static void Touch(Collider2D a, Collider2D b, bool begin)
    {
        // This check comes before either message, so neither side hears of a contact the other
        // would miss.
        if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.enabled || !b.enabled)
        {
            return;
        }
        if (a.isTrigger || b.isTrigger)
        {
            a.gameObject.SendMessage(begin ? "OnTriggerEnter2D" : "OnTriggerExit2D", b);
            b.gameObject.SendMessage(begin ? "OnTriggerEnter2D" : "OnTriggerExit2D", a);
        }
        else if (begin)
        {
            // Solid contacts only send an enter message; "leave" between two non-triggers does
            // nothing. Each side gets a Collision2D that carries the other's transform.
            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = b.transform });
            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = a.transform });
        }
    }

    private static string Show()
    {
        // Only the level has a Vessel, so its absence alone marks the menu, and then only the
        // first line is returned.
        Transform vessel = Get<Transform>("Vessel");
        string shown = (vessel == null ? "menu" : "level") + ", time scale " + Number(Time.timeScale) + "\n";
        if (vessel == null)
        {
            return shown;
        }
        PlayerCollisionManager collisions = Get<PlayerCollisionManager>("Vessel");
        PlayerMovement movement = Get<PlayerMovement>("Vessel");
        Image bar = Get<Image>("HealthBar");
        // Positions and angles pass through Number so the text is stable. A bar colour other than
        // the three named ones prints as white, the Image default.
        shown += "vessel at " + Number(vessel.position.x) + ", " + Number(vessel.position.y) + " facing " + Number(vessel.rotation.eulerAngles.y)
            + ", lamp at " + Number(Get<Transform>("Lamp").rotation.eulerAngles.z)
            + "\nHP " + collisions.CurrentHP + " of " + collisions.MaxHP + ", health bar " + Number(bar.fillAmount)
            + (bar.color.Equals(Color.red) ? " red" : bar.color.Equals(Color.yellow) ? " yellow" : bar.color.Equals(Color.green) ? " green" : " white")
            + "\n" + Get<Text>("TreasureText").text;
        foreach (string part in new[] { "Turbines", "Fins" })
        {
            // Both the part's own active flag and its sprite alpha are shown, since a part can be
            // on while not fully opaque.
            shown += "\n" + part + (GameObject.Find(part).activeSelf ? " on" : " off") + ", alpha " + Number(Get<SpriteRenderer>(part).color.a);
        }
        // isPlaying turns true only through Play and false only through Stop, so the list names
        // each source started and not yet stopped.
        return shown + "\nboosts: fins " + movement.finsEnabled + ", turbines " + movement.turbinesEnabled
            + "\ncameras: fixed " + Get<CinemachineVirtualCamera>("FixedCam").Priority + ", follow " + Get<CinemachineVirtualCamera>("FollowCam").Priority
            + "\nplaying: " + string.Join(" ", new[] { "CrashSound", "ItemSound", "RadarPing", "GameMusic", "EndMusic" }.Where(s => Get<AudioSource>(s).isPlaying))
            + "\nentrance " + (GameObject.Find("EntranceBlock").activeSelf ? "blocked" : "open")
            + "\ncanvas: " + (GameObject.Find("EndCanvas").activeSelf ? "end" : "gameplay") + "\n";
    }

    /// <summary>
    /// Rounds to two places and prints with a dot whatever the machine's culture; for example,
    /// 179.999 prints as "180".
    /// </summary>
    private static string Number(float value)
    {
        // Adding 0 turns a rounded -0 into 0.
        return (Math.Round(value, 2) + 0.0).ToString(CultureInfo.InvariantCulture);
    }

    public static T Get<T>(string name) where T : class
    {
        // Returns null when no object has the name or the object lacks a T. The first object made
        // with that name wins, inactive ones included.
        return GameObject.Find(name)?.GetComponent<T>();
    }

    // The build settings: scene 0 is the menu, scene 1 the level.
    private static void Build(int index)
    {
        // Any index other than 0 builds the level.
        if (index == 0)
        {
            Make("Menu").AddComponent<MainMenu>();
            return;
        }
        // The camera sits at the origin, 10 units back, so the screen centre maps to world x 0, y
        // 0.
        Make("Main Camera", "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        GameObject vessel = Make("Vessel", "Player", false);
        vessel.AddComponent<Rigidbody2D>();
        vessel.AddComponent<SpriteRenderer>();
        PlayerMovement movement = vessel.AddComponent<PlayerMovement>();
        PlayerCollisionManager collisions = vessel.AddComponent<PlayerCollisionManager>();
        foreach (string part in new[] { "Turbines", "Fins" })
        {
            // Each fitted part is a collider-less child tagged with its own name, sharing that tag
            // with its loose trigger copy made just below.
            GameObject child = Make(part, part, null, vessel);
            child.AddComponent<SpriteRenderer>();
            Wire(child.AddComponent<PlayerSpeedBooster>(), "playerMovement", movement);
            Make("Loose" + part, part, true).AddComponent<SpriteRenderer>();
        }
        Make("Lamp", parent: vessel).AddComponent<LookAtMousePosition>();
        Wire(Make("Radar", "Player", true, vessel).AddComponent<TreasureDetector>(), "radarPingSound", Sound("RadarPing"));
        // Both are solid; the weed differs only by its Ignore_Crash tag, and the tests show it
        // costs no HP.
        Make("Rock", trigger: false);
        Make("Weed", "Ignore_Crash", false);
        for (int i = 1; i <= 5; i++)
        {
            Make("Treasure" + i, "Treasure", true).AddComponent<SpriteRenderer>();
        }
        CinemachineVirtualCamera fixedCam = Make("FixedCam").AddComponent<CinemachineVirtualCamera>();
        CinemachineVirtualCamera followCam = Make("FollowCam").AddComponent<CinemachineVirtualCamera>();
        // The scene is built while PlayerLoop.loading is set, so these SetActive(false) calls send
        // no OnDisable, and Load's closing OnEnable pass skips inactive roots.
        fixedCam.gameObject.SetActive(false);
        fixedCam.Priority = 1;
        followCam.Priority = 10;
        CameraManager cameras = Make("CameraZone", trigger: true).AddComponent<CameraManager>();
        Wire(cameras, "fixedCam", fixedCam, "followCam", followCam);
        GameObject blocker = Make("EntranceBlock");
        blocker.SetActive(false);
        GameStateManager state = Make("GameState").AddComponent<GameStateManager>();
        Wire(state, "startEntranceBlocker", blocker);
        Wire(Make("StartTrigger", trigger: true).AddComponent<BlockLevelStartTrigger>(), "manager", state);
        GameObject gameplayCanvas = Make("GameplayCanvas"), endCanvas = Make("EndCanvas");
        GameObject healthBar = Make("HealthBar", parent: gameplayCanvas);
        healthBar.AddComponent<Image>();
        Wire(healthBar.AddComponent<HealthBarManager>(), "collisionData", collisions);
        // This is the level's only Menu, so Execute's click reaches it once EndCanvas is active.
        Make("Menu", parent: endCanvas).AddComponent<MainMenu>();
        endCanvas.SetActive(false);
        AudioSource gameMusic = Sound("GameMusic");
        // The music starts during the build, and the same source is wired to the end trigger.
        gameMusic.Play();
        GameEndTrigger end = Make("EndTrigger", trigger: true).AddComponent<GameEndTrigger>();
        Wire(end, "gameplayCanvas", gameplayCanvas, "endGameCanvas", endCanvas, "gameMusic", gameMusic, "endMusic", Sound("EndMusic"));
        // The list order puts Turbines before Fins, and the tests expect the turbines to go first.
        Wire(collisions, "AddonsTagsToLoseInOrder", new List<string> { "Turbines", "Fins" }, "collisionAudio", Sound("CrashSound"), "itemGetAudio", Sound("ItemSound"),
            "treasureRemainingText", Make("TreasureText", parent: gameplayCanvas).AddComponent<Text>());
    }

    // Makes an object, with a solid or trigger collider where it can be touched.
    private static GameObject Make(string name, string tag = "Untagged", bool? trigger = null, GameObject parent = null)
    {
        GameObject made = new GameObject(name) { tag = tag };
        // A new Transform's local position is zero, so a child starts exactly on its parent.
        made.transform.parent = parent?.transform;
        // With no trigger value there is no collider, so such an object cannot be named in touch
        // or leave.
        if (trigger != null)
        {
            made.AddComponent<Collider2D>().isTrigger = trigger.Value;
        }
        return made;
    }

    private static AudioSource Sound(string name)
    {
        // Each sound is its own object, so Get<AudioSource>(name) finds it by the name given here.
        return Make(name).AddComponent<AudioSource>();
    }

    // Sets serialized fields, each name followed by its value, as loading the scene file does.
    private static void Wire(object target, params object[] fields)
    {
        // Names sit at even indexes, and each is followed by its value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Only non-public instance fields are looked up, matching the private [SerializeField]
            // fields. The value must fit the field's type, or SetValue throws.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
