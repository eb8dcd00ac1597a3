/*
 * Runs a game in the console. Main picks one of three controller scripts for the player, registers
 * Build as scene 0 with Engine.Start and plays each typed line through Play, printing the status
 * that Play returns. Play turns a line into a frame count, held keys and mouse movement, hands
 * them to Input and steps Engine.Frame by 1/60 s per frame. Status reads the scene back by object
 * names, so the names Build gives and the names Status looks up must match. The static quit flag,
 * set through Application.quitting, stops both the reading loop and any frames still left in a
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the host's part of the Unity engine. It builds the scene that a Unity scene file
/// would hold, with blank placeholders for art, plays typed frames and prints what the screen would
/// show.
/// </summary>
public static class Program
{
    static readonly string[] controllers = { "Player2", "Player", "GameLogic" };
    /// <summary>
    /// Set only by the Application.quitting handler that Main adds; Play checks it before each
    /// frame.
    /// </summary>
    static bool quit;

    public static int Main(string[] args)
    {
        string controller = args.Length > 0 ? args[0] : "Player2";
        if (!controllers.Contains(controller))
        {
            Console.WriteLine($"No controller {controller}: name Player or GameLogic, or none for Player2.");
            return 1;
        }
        // Added before any frame runs, so a Quit raised by a script during the very first line is
        // already seen.
        Application.quitting += () => quit = true;
        // Build is the only builder, so it is scene 0, and a SceneManager.LoadScene(0) from a
        // script rebuilds the scene through it with the same controller.
        Engine.Start(() => Build(controller));
        // quit is tested before ReadLine, so no further line is read once the game has quit; a
        // null line means end of input.
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line));
        }
        Console.WriteLine(quit ? "Application.Quit: the game has ended." : "End of input: the game has ended.");
        return 0;
    }

    /// <summary>
    /// Builds scene 0 as its scene file would hold it, with controller on "Player".
    /// </summary>
    public static void Build(string controller)
    {
        Transform camera = new GameObject("Camera").transform;
        GameObject player = new GameObject("Player");
        player.tag = "capsule";
        player.transform.position = new Vector3(0, 3, 0);
        player.AddComponent<Capsule>();
        // The player's contact box is 1 wide, 2 high and 1 deep, centred on its position; Move
        // keeps the position at y 0 or above.
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        player.AddComponent<AudioSource>();
        // Status looks these names up, counting icons[0] to icons[2] as lives and reading icons[3]
        // as the help icon.
        Text time = new GameObject("Time").AddComponent<Text>();
        Slider fuel = new GameObject("Fuel").AddComponent<Slider>();
        fuel.value = 100;
        Image[] icons = { Icon("Life1"), Icon("Life2"), Icon("Life3"), Icon("Help") };
        if (controller == "Player")
        {
            player.AddComponent<Player>().fpsCamera = camera;
        }
        else if (controller == "GameLogic")
        {
            player.AddComponent<GameLogic>().fpsCamera = camera;
        }
        else
        {
            Player2 game = player.AddComponent<Player2>();
            game.fpsCamera = camera;
            game.txtTime = time;
            game.slider = fuel;
            game.icon1 = icons[0];
            game.icon2 = icons[1];
            game.icon3 = icons[2];
            game.help = icons[3];
            game.mabelPrefab = Prefab("Mabel", 2);
            game.mabelPrefab.AddComponent<Mabel>().material = Materials(10);
            GameObject[] stones = new GameObject[5];
            for (int i = 0; i < stones.Length; i++)
            {
                stones[i] = Prefab($"Stone0{i + 1}", 1);
                stones[i].AddComponent<Stone>().material = Materials(6);
            }
            game.stone01Prefab = stones[0];
            game.stone02Prefab = stones[1];
            game.stone03Prefab = stones[2];
            game.stone04Prefab = stones[3];
            game.stone05Prefab = stones[4];
        }
        // Four walls, 10 thick and 100 high, centred at ±106 on z and on x. Against the player's
        // 1-deep box they overlap once twice the centre gap is under 10 + 1, that is once the
        // player is past 100.5 on that axis.
        foreach (int side in new[] { -1, 1 })
        {
            Wall(player, new Vector3(0, 50, 106 * side), new Vector3(200, 100, 10));
            Wall(player, new Vector3(106 * side, 50, 0), new Vector3(10, 100, 200));
        }
        GameObject ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0, 3, 10);
        ball.AddComponent<Collider>();
        ball.AddComponent<Ball>();
    }

    static Image Icon(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    /// <summary>
    /// Templates start inactive, so Engine.Frame gives them no Start, Update or contacts and
    /// FindObjectsOfType leaves them out. Object.Instantiate makes active copies that keep this
    /// trigger box of the given side length.
    /// </summary>
    static GameObject Prefab(string name, float side)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Renderer>();
        Collider box = prefab.AddComponent<Collider>();
        box.isTrigger = true;
        box.size = new Vector3(side, side, side);
        prefab.SetActive(false);
        return prefab;
    }

    static Material[] Materials(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Material()).ToArray();
    }

    static void Wall(GameObject player, Vector3 position, Vector3 size)
    {
        GameObject wall = new GameObject("Wall");
        wall.transform.position = position;
        wall.AddComponent<Collider>().size = size;
        wall.AddComponent<Wall>().objectWithScript = player;
    }

    /// <summary>
    /// Plays a typed line, [COUNT] [KEY ...] [mouse=DX,DY]: COUNT frames of 1/60 s with those keys
    /// held and that mouse movement in each. Gives the status line, or the report of a word that
    /// names no key, in which case nothing is played.
    /// </summary>
    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int count = 1;
        List<KeyCode> keys = new List<KeyCode>();
        float[] mouse = { 0, 0 };
        for (int i = 0; i < words.Length; i++)
        {
            // Split only for words that start with mouse=; "mouse=1" gives a single part and is
            // refused below.
            string[] move = words[i].StartsWith("mouse=") ? words[i].Substring(6).Split(',') : null;
            // Only the first word may be a count; a count of 0 or less plays no frame and just
            // gives the status.
            if (i == 0 && int.TryParse(words[i], out int frames))
            {
                count = frames;
            }
            else if (Enum.GetNames<KeyCode>().Contains(words[i]))
            {
                keys.Add(Enum.Parse<KeyCode>(words[i]));
            }
            else if (move?.Length != 2 || !float.TryParse(move[0], out mouse[0]) || !float.TryParse(move[1], out mouse[1]))
            {
                return $"{words[i]} names no key: line skipped";
            }
        }
        // Every frame of the line gets the same keys, so GetKeyDown is true only in the first
        // frame: "30 W" presses W once. A line that starts with a key the previous line ended
        // holding gets no press at all.
        for (int frame = 0; frame < count && !quit; frame++)
        {
            Input.SetFrame(keys, mouse[0], mouse[1]);
            Engine.Frame(1 / 60f);
        }
        return Status();
    }

    static string Status()
    {
        GameObject player = GameObject.Find("Player");
        // A life shows while its Image is enabled; GameObject.Find still finds a disabled Image
        // because it checks only the object's activeSelf.
        int lives = new[] { "Life1", "Life2", "Life3" }.Count(Shows);
        return $"pos {player.transform.position} time {Find<Text>("Time").text} fuel {Find<Slider>("Fuel").value}"
            + $" lives {lives} help {OnOff(Shows("Help"))} music {OnOff(player.GetComponent<AudioSource>().isPlaying)}"
            + $" enemies {Object.FindObjectsOfType<Mabel>().Length} stones {Object.FindObjectsOfType<Stone>().Length}";
    }

    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static bool Shows(string icon)
    {
        return Find<Image>(icon).enabled;
    }

    static string OnOff(bool value)
    {
        return value ? "on" : "off";
    }
}
