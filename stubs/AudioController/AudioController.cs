// Stand-in for the audio toolkit's AudioController: plays nothing, keeps music/sound on-off and what was asked to play or stop.
using System.Collections.Generic;
using UnityEngine.Headless;

public static class AudioController
{
    /// <summary>Host/test helper: every call in order, as "Play id" / "Stop id".</summary>
    public static readonly List<string> Calls = new List<string>();
    /// <summary>Ids played and not stopped since.</summary>
    static readonly HashSet<string> Playing = new HashSet<string>();
    public static bool MusicMuted, SfxMuted;

    static AudioController()
    {
        Engine.OnReset += () => { Calls.Clear(); Playing.Clear(); MusicMuted = SfxMuted = false; };
    }

    public static void Play(string id)
    {
        Calls.Add("Play " + id);
        Playing.Add(id);
    }

    public static void Stop(string id)
    {
        Calls.Add("Stop " + id);
        Playing.Remove(id);
    }

    public static bool IsPlaying(string id)
    {
        return Playing.Contains(id);
    }

    public static void TurnOnOrOffMusic(bool mute) { MusicMuted = mute; }

    public static void TurnOnOrOffSFX(bool mute) { SfxMuted = mute; }
}
