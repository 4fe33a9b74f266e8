using System;

/// <summary>
/// Keeps the lives count and refills it one life at a time up to the maximum
/// (timeToFillLevel.Length). The countdown for the next life runs on the cheat-safe clock
/// (UnbiasedTime) from a start time kept in PlayerDataManager, so lives also come back while the
/// game is closed: at start-up every full period that has passed grants a life.
/// </summary>
[Singleton("TimerManager", true)]
public class TimerManager : Singleton<TimerManager>
{
    /// <summary>
    /// Seconds the next life takes, by the number of lives held (index 0..max-1); the length is
    /// the maximum number of lives.
    /// </summary>
    public float[] timeToFillLevel = { 900f, 900f, 900f, 900f, 900f };

    /// <summary>
    /// Lives held now.
    /// </summary>
    public int lives;

    /// <summary>
    /// Time left until the next life; negative when lives are full.
    /// </summary>
    public TimeSpan liveCooldownTimer = TimeSpan.FromSeconds(-1);

    /// <summary>
    /// Time left of unlimited lives; negative when they are not active.
    /// </summary>
    public TimeSpan infinityCooldownTimer = TimeSpan.FromSeconds(-1);

    /// <summary>
    /// The active unlimited-lives item (set by PurchaseManager), or null.
    /// </summary>
    public ItemInfinityLive itemInfinity;

    /// <summary>
    /// Start of the running countdown; null when none runs.
    /// </summary>
    private DateTime? countdownStart;

    /// <summary>
    /// Loads the saved lives (full on the first run) and the running countdown, and grants the
    /// lives earned while the game was closed.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
        if (playerData.ContainKey(StringParameters.currentLives))
        {
            lives = playerData.getCurrentLives();
        }
        else
        {
            lives = timeToFillLevel.Length;
            playerData.SaveCurrentLives(lives);
        }
        ulong start = playerData.getTimeQuit();
        countdownStart = start == 0 ? (DateTime?)null : new DateTime((long)start);
        Tick();
    }

    private void Update()
    {
        Tick();
    }

    /// <summary>
    /// Takes one life (not below 0), saves it, and starts the countdown if none runs.
    /// </summary>
    public void loseLive()
    {
        if (lives > 0)
        {
            lives--;
        }
        Singleton<PlayerDataManager>.Instance.SaveCurrentLives(lives);
        Tick();
    }

    /// <summary>
    /// Stops the running countdown: with full lives the timer shows full; otherwise a fresh
    /// countdown starts now.
    /// </summary>
    public void reset()
    {
        SaveStart(null);
        Tick();
    }

    /// <summary>
    /// Grants a life for every full period passed since the countdown started, keeps the
    /// countdown going while lives are below the maximum, and updates both timers.
    /// </summary>
    private void Tick()
    {
        DateTime now = UnbiasedTime.Instance.Now();
        int max = timeToFillLevel.Length;
        if (lives < max && countdownStart == null)
        {
            SaveStart(now);
        }
        int before = lives;
        while (lives < max && (now - countdownStart.Value).TotalSeconds >= timeToFillLevel[lives])
        {
            countdownStart = countdownStart.Value.AddSeconds(timeToFillLevel[lives]);
            lives++;
        }
        if (lives >= max)
        {
            if (countdownStart != null)
            {
                SaveStart(null);
            }
            liveCooldownTimer = TimeSpan.FromSeconds(-1);
        }
        else
        {
            if (lives != before)
            {
                SaveStart(countdownStart);
            }
            liveCooldownTimer = countdownStart.Value.AddSeconds(timeToFillLevel[lives]) - now;
        }
        if (lives != before)
        {
            Singleton<PlayerDataManager>.Instance.SaveCurrentLives(lives);
        }
        infinityCooldownTimer = itemInfinity != null && itemInfinity.isInfinityLive ? itemInfinity.unbiasedRemaining : TimeSpan.FromSeconds(-1);
    }

    /// <summary>
    /// Keeps the countdown start and saves it (its ticks; 0 = none) through PlayerDataManager.
    /// </summary>
    private void SaveStart(DateTime? start)
    {
        countdownStart = start;
        Singleton<PlayerDataManager>.Instance.saveTimeQuit(start == null ? 0UL : (ulong)start.Value.Ticks);
    }
}
