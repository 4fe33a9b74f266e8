// Stand-in for the "Unbiased Time" asset's UnbiasedTime (cheat-proof clock): machine time plus the engine's simulated time (the earlier runs' on the data folder too) plus an offset a test may move.
using System;
using UnityEngine;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    /// <summary>Created on first use, like the asset's singleton.</summary>
    public static UnbiasedTime Instance
    {
        get { return instance ?? (instance = new UnbiasedTime()); }
    }

    /// <summary>Host/test helper: added to the machine clock (move it to let time pass). Kept across Engine.Reset, like a real clock.</summary>
    public TimeSpan offset;

    /// <summary>Moves with the engine's simulated clock, as a device's clock moves while the game runs, and goes on from where the last run on the data folder left it.</summary>
    public DateTime Now()
    {
        return DateTime.Now + offset + TimeSpan.FromSeconds(Time.earlierRuns + Time.unscaledTime);
    }
}
