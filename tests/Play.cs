using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example as a player would: a fresh engine with the example's scenes, then typed commands.
static class Play
{
    /// <summary>
    /// Every test starts here; all tests share this prefs file and the engine's statics, hence no
    /// parallel runs.
    /// </summary>
    public static void Start(string scene = "Menu")
    {
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "summit-tests-PlayerPrefs.txt");
        Scenes.Start(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    /// <summary>What the commands wrote to standard output.</summary>
    public static string Logged(params string[] commands) => Captured(System.Console.Out, System.Console.SetOut, commands);

    /// <summary>What the commands wrote to standard error (the exceptions of the scripts).</summary>
    public static string Errors(params string[] commands) => Captured(System.Console.Error, System.Console.SetError, commands);

    static string Captured(TextWriter console, System.Action<TextWriter> redirect, string[] commands)
    {
        var log = new StringWriter();
        redirect(log);
        Run(commands);
        redirect(console);
        return log.ToString();
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// UI Text first, then TextMesh.
    /// </summary>
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name)?.text ?? Get<TextMesh>(name).text;

    /// <summary>Menu, the role chosen, Start: the avatar in the Arena.</summary>
    public static AvatarCom Arena(int role = 0)
    {
        Start();
        // One frame for the Menu before the clicks, two after Start for the Arena and avatar.
        Run("frames 1", "click Role" + role, "click Start", "frames 2");
        // Null when no PlayerAvatar spawns, e.g. role 7's Spectator.
        return Find("PlayerAvatar(Clone)")?.GetComponent<AvatarCom>();
    }
}
