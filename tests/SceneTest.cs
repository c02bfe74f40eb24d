using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene built by the start, with what the game prints captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(output);
        Scene.Build();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        GameState.debugResult = false;
        GameState.alwaysOrNeverSave = false;
        GameState.ignoreRandomAimOffset = false;
    }

    /// <summary>
    /// What the host and the start printed so far.
    /// </summary>
    protected string Printed { get { return output.ToString(); } }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static GameState Game { get { return GameManager.Instance.gameState; } }

    protected static Vector3 OnScreen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>
    /// Presses on the ball (offset sideways), drags down by drag pixels and releases.
    /// </summary>
    protected static void Shoot(float drag, float offset = 0)
    {
        Vector3 ball = OnScreen(GameObject.Find("Ball").transform.position);
        Run(Format("press {0} {1}", ball.x + offset, ball.y), Format("move {0} {1}", ball.x + offset, ball.y - drag / 2),
            Format("move {0} {1}", ball.x + offset, ball.y - drag), "release");
    }

    protected static string Format(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }

    protected static string Png(int width, int height)
    {
        return Convert.ToBase64String(new Texture2D(width, height).EncodeToPNG());
    }
}
