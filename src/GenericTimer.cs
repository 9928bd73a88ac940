using System;

/// <summary>
/// Countdown on the wall clock, so it keeps running while the game is paused: RemainingSeconds falls from the
/// given duration to 0 and stays there.
/// </summary>
public class GenericTimer
{
    private readonly DateTime endTime;

    public GenericTimer(float seconds)
    {
        endTime = DateTime.UtcNow.AddSeconds(seconds);
    }

    public float RemainingSeconds
    {
        get { return Math.Max(0f, (float)(endTime - DateTime.UtcNow).TotalSeconds); }
    }
}
