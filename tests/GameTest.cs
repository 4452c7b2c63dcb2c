/*
 * Base for the xUnit test classes. The constructor captures console output and resets the stubs'
 * static state. Start seeds PlayerPrefs before Program.Start loads a scene, Run passes each typed
 * command to Program.Run in order, and the helpers read the scene, prefs and objects back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene from fresh PlayerPrefs and plays the commands a player types.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// These statics last for the whole test process, so without this reset one test's muting,
    /// pause or paid billing would carry into the next. That shared state is also why parallel runs
    /// are turned off.
    /// </summary>
    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Billing.pays = false;
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Start(string scene, params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Program.Start(scene);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected string Output => output.ToString();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    /// <summary>
    /// Gives false, rather than throwing, when no object has the name.
    /// </summary>
    protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
