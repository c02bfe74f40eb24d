using System;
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
}
