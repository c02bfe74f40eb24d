using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads the host's messages and the player's touches from
/// standard input, one command a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
