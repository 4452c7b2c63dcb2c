// The start: hosts the game's scenes on the stand-in engine, as Unity would, and plays the
// player's commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The static constructor runs before Main, so every scene name is registered before the first
    /// load.
    /// </summary>
    static Program()
    {
        Scenes.Register();
    }

    public static void Main(string[] args)
    {
        // The first argument names the starting scene, "home" by default; the loop ends when
        // standard input closes and ReadLine returns null.
        Start(args.Length > 0 ? args[0] : "home");
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Loads the scene, as the player starts the game with it.</summary>
    public static void Start(string scene)
    {
        SceneManager.LoadScene(scene);
        // This frame builds any pending scene and gives its awake scripts their first Start, so
        // the first command meets a running scene.
        Engine.Frame();
    }

    /// <summary>Plays one command: click NAME, wait SECONDS, enter NAME, crash or show.</summary>
    public static void Run(string line)
    {
        // Splitting at most once keeps spaces inside a name: "click Main Camera" gives command
        // "click" and name "Main Camera"; a blank line gives the empty command, which does
        // nothing.
        string[] words = line.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1].Trim() : "";
        // enter and crash need the Player-tagged bus; when none is found, enter reports it and
        // crash does nothing.
        var bus = GameObject.FindGameObjectWithTag("Player");
        switch (words[0])
        {
            case "click":
                var button = Find<Button>(name);
                // Only an active, interactable button is clicked; its handler runs through Safely,
                // so an exception is printed and play continues.
                if (button != null && button.interactable)
                    Engine.Safely(button.onClick);
                else
                    Console.WriteLine("No visible, interactable button " + name);
                break;
            case "wait":
                if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Console.WriteLine("wait takes seconds, such as: wait 1.5");
                    return;
                }
                // Seconds become whole frames at 30 a second: wait 1.5 runs 45 frames, and zero or
                // a negative value runs none.
                for (int i = 0; i < Math.Round(seconds * Engine.FramesPerSecond); i++)
                    Engine.Frame();
                // wait has already run its frames, so it returns instead of running the extra
                // frame below.
                return;
            case "enter":
                var trigger = Find<Collider>(name);
                if (trigger == null || bus == null)
                {
                    Console.WriteLine("No bus or no visible trigger " + name);
                    return;
                }
                // Moving the bus onto the trigger and sending OnTriggerEnter with the bus's
                // collider mimics driving in; the trigger scripts check that collider's tag.
                bus.transform.position = trigger.transform.position;
                trigger.gameObject.SendMessage("OnTriggerEnter", bus.GetComponent<Collider>());
                break;
            case "crash":
                // Each crash sends OnCollisionEnter with an empty Collision to the bus, so
                // BusController takes one health per command.
                bus?.SendMessage("OnCollisionEnter", new Collision());
                break;
            case "show":
                Show();
                return;
            case "":
                return;
            default:
                Console.WriteLine("Commands: click NAME, wait SECONDS, enter NAME, crash, show");
                return;
        }
        // Commands that break out of the switch run one more frame, so loads, Start calls and
        // coroutines they set off begin before the next command.
        Engine.Frame();
    }

    /// <summary>
    /// The first active object in Engine.objects order with that name and a T wins; objects without
    /// a T are skipped, so a panel and a button with the same name do not clash.
    /// </summary>
    static T Find<T>(string name) where T : Component =>
        Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    static void Show()
    {
        // Sky and ambient light print only once a skybox material is set.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}, volume {AudioListener.volume}, "
            + $"steering wheel {RCC_Settings.Instance.useSteeringWheelForSteering}, tilt {RCC_Settings.Instance.useAccelerometerForSteering}"
            + (RenderSettings.skybox ? $", sky {RenderSettings.skybox}, ambient {RenderSettings.ambientLight}" : ""));
        // Only active root objects start the listing; the recursive Show walks their active
        // children, adding two spaces of indent per level.
        foreach (var root in Engine.objects.Where(o => !o.transform.parent && o.activeInHierarchy))
            Show(root, "");
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
    }

    static void Show(GameObject gameObject, string indent)
    {
        var parts = new List<string> { indent + gameObject.name };
        var position = gameObject.transform.localPosition;
        // Local position prints only when it is off the origin.
        if (position.x != 0 || position.y != 0 || position.z != 0)
            parts.Add("at " + position);
        if (gameObject.GetComponent<Text>() is Text text)
            parts.Add($"\"{text.text}\"");
        if (gameObject.GetComponent<Image>() is Image image)
            parts.Add($"fill {image.fillAmount:0.00}");
        if (gameObject.GetComponent<Button>() is Button button)
            parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
        if (gameObject.GetComponent<Light>() is Light light)
            parts.Add($"light {light.intensity}");
        if (gameObject.GetComponent<TSTrafficSpawner>() is TSTrafficSpawner traffic)
            parts.Add($"traffic {traffic.Amount}");
        // The health entry needs a GameManager, which only the map scenes build, and marks the
        // object that is its health bar.
        if (GameManager.instance && gameObject == GameManager.instance.healthBar.gameObject)
            parts.Add($"health {GameManager.instance.vehicleTotalHealth}");
        Console.WriteLine(string.Join(" ", parts));
        foreach (var child in gameObject.transform.children.Where(c => c.gameObject.activeSelf))
            Show(child.gameObject, indent + "  ");
    }
}
