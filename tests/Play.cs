using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene anew and plays it with the example's commands. The player
/// starts facing north (yaw 0); "look 10 0" turns one degree clockwise.
/// </summary>
public abstract class Play
{
    private readonly StringWriter output = new StringWriter();
    private int read;
    protected readonly string started;
    protected readonly Player player;

    protected Play()
    {
        Game.Start(output);
        started = Run();
        player = Get<Player>("Player");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
        var all = output.ToString();
        var printed = all.Substring(read);
        read = all.Length;
        return printed;
    }

    protected static T Get<T>(string objectName) =>
        Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None)
            .First(t => t.name == objectName).GetComponent<T>();

    protected static string Text(string objectName) => Get<TMPro.TMP_Text>(objectName).text;
    protected static bool Active(string objectName) => Get<Transform>(objectName).gameObject.activeSelf;
}
