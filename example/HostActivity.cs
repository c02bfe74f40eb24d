using System;

/// <summary>
/// Plays the phone app's activity that hosts the game: each call the game makes prints one line.
/// </summary>
public class HostActivity
{
    public void unityOnReady()
    {
        Console.WriteLine("host: unityOnReady");
    }

    public void unityOnPlayerKick(string json)
    {
        Console.WriteLine("host: unityOnPlayerKick " + json);
    }

    public void unityOnMatchLock()
    {
        Console.WriteLine("host: unityOnMatchLock");
    }

    public void unityOnExit()
    {
        Console.WriteLine("host: unityOnExit");
    }
}
