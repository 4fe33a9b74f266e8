/// <summary>
/// Turns named game events into AudioController calls, with each Play method passing one fixed
/// StringParameters id to CheckAndPlay. By default, a request for a clip that is already playing
/// stops it and starts it again, so the same clip never stacks. Methods that pass isMulti true let
/// several copies of one clip sound at once, which suits quick repeated effects such as clicks,
/// explosions and collected items. PlayHonor picks one of six clips from a TypeHonor value, and
/// StopAudio hands any id straight to AudioController.Stop.
/// </summary>
[Singleton("AudioManager", true)]
public class AudioManager : Singleton<AudioManager>
{
    //================== Private methds ==================

    /// <summary>
    /// Check and play
    /// </summary>
    private void CheckAndPlay(string id, bool isMulti = false)
    {
        // IsPlaying is checked first so that a repeated request can be told apart from a fresh
        // one.
        bool isPlaying = AudioController.IsPlaying(id);
        // Example: calling PlayPopupOpen twice in a row stops the first popup sound and starts it
        // from the beginning. Calling PlayButton twice leaves the first click running and plays a
        // second one over it.
        if (isPlaying && !isMulti) AudioController.Stop(id);
        AudioController.Play(id);
    }
    //================== Public methods ==================
    public void PlayBGMSplash()
    {
        // Background tracks go through the same non-multi path, so calling the same music method
        // again restarts that track rather than layering it.
        CheckAndPlay(StringParameters.LoadingSplash);
    }
    public void PlayBGStartMenu()
    {
        CheckAndPlay(StringParameters.BGStartMenu);
    }
    public void PlayBGMMenu()
    {
    }
    public void PlayBGMLoading()
    {
        CheckAndPlay(StringParameters.Loading);
    }
    public void PlayBGMRoadmap()
    {
        CheckAndPlay(StringParameters.MapBG);
    }
    public void PlayBGMGameplay()
    {
        CheckAndPlay(StringParameters.BGgameplay1);
    }
    public void PlayButton()
    {
        // Clicks can come faster than the clip lasts, so isMulti keeps earlier clicks from being
        // cut off.
        CheckAndPlay(StringParameters.Buttonclick, true);
    }
    public void PlayPopupOpen()
    {
        CheckAndPlay(StringParameters.Popup_open);
    }
    public void PlayPopupClose()
    {
        CheckAndPlay(StringParameters.Popup_close);
    }
    public void PlayGoldEffect()
    {
        CheckAndPlay(StringParameters.Goldfx);
    }
    public void PlayHeartEffect()
    {
        CheckAndPlay(StringParameters.heartfx);
    }
    public void PlayGiftOpen()
    {
        CheckAndPlay(StringParameters.Giftopen);
    }
    public void PlayLuckyWheel()
    {
        CheckAndPlay(StringParameters.Wheel);
    }
    public void PlayNotification()
    {
        CheckAndPlay(StringParameters.Notification);
    }
    public void PlayTarget()
    {
        // With isMulti, a new target sound starts while an earlier one is still playing.
        CheckAndPlay(StringParameters.Target, true);
    }
    public void PlayLevelComplete()
    {
        CheckAndPlay(StringParameters.Victory);
    }
    public void PlayShowStar()
    {
        CheckAndPlay(StringParameters.Star, true);
    }
    public void PlayShowScore()
    {
    }
    public void PlayLevelFail()
    {
        CheckAndPlay(StringParameters.Lose);
    }

    public void PlayStartLevel()
    {
        CheckAndPlay(StringParameters.Start);
    }
    public void PlaySwapItem()
    {
        CheckAndPlay(StringParameters.swap);
    }
    public void PlayDropItem()
    {
    }
    public void PlayExplosion()
    {
        // Overlapping explosions each keep their own sound, because the earlier instance is not
        // stopped.
        CheckAndPlay(StringParameters.explosion, true);
    }
    public void PlayHint()
    {
        CheckAndPlay(StringParameters.hint);
    }
    public void PlayEndLevelWithMove()
    {
        CheckAndPlay(StringParameters.endexplosion);
    }
    public void PlayShuffle()
    {
        CheckAndPlay(StringParameters.Suffle);
    }
    public void PlayPressXeng()
    {
    }
    public void PlayPressCanBot()
    {
        CheckAndPlay(StringParameters.Rollingpin);
    }
    public void PlayLighting()
    {
        CheckAndPlay(StringParameters.lighting);
    }
    public void PlayFire()
    {
        CheckAndPlay(StringParameters.firemachine);
    }
    public void PlaySpecialItemMove()
    {
        CheckAndPlay(StringParameters.SEmove);
    }
    public void PlayIceBroken()
    {
        CheckAndPlay(StringParameters.icebroken);
    }
    public void PlayBeeswaxBroken()
    {
        CheckAndPlay(StringParameters.beeswaxbroken);
    }
    public void PlayLidBroken()
    {
        CheckAndPlay(StringParameters.lidbroken);
    }
    public void PlayJellyBroken()
    {
        CheckAndPlay(StringParameters.jellybroken);
    }
    public void PlayToppingCollected()
    {
        // Collected toppings overlap rather than restarting a single clip.
        CheckAndPlay(StringParameters.topping, true);
    }
    public void PlayEnemyShock()
    {
        // All the enemy sounds from here to PlayEnemySneezing pass isMulti true, so reactions from
        // different enemies can overlap.
        CheckAndPlay(StringParameters.enemyshock, true);
    }
    public void PlayEnemyDie()
    {
        CheckAndPlay(StringParameters.enemydie, true);
    }

    public void PlayEnemySmile()
    {
        CheckAndPlay(StringParameters.enemysmile, true);
    }
    public void PlayEnemySneezing()
    {
        CheckAndPlay(StringParameters.spidersneezing, true);
    }
    public void PlayToaster()
    {
        CheckAndPlay(StringParameters.Toaster);
    }


    public void PlayHonor(MasterChief.TypeHonor type)
    {
        // Each of the six honor levels has its own clip, and a TypeHonor value with no case here
        // plays nothing.
        switch (type)
        {
            case MasterChief.TypeHonor.Great:
                CheckAndPlay(StringParameters.Great);
                break;
            case MasterChief.TypeHonor.Excellent:
                CheckAndPlay(StringParameters.Excellent);
                break;
            case MasterChief.TypeHonor.Wonderful:
                CheckAndPlay(StringParameters.Wonderful);
                break;
            case MasterChief.TypeHonor.Fantastic:
                CheckAndPlay(StringParameters.Fantastic);
                break;
            case MasterChief.TypeHonor.Awesome:
                CheckAndPlay(StringParameters.Awesome);
                break;
            case MasterChief.TypeHonor.Incredible:
                CheckAndPlay(StringParameters.Incredible);
                break;
        }
    }
    public void Play5MoveLeft()
    {
        // This call is non-multi, so a second warning while the first is still sounding restarts
        // it.
        CheckAndPlay(StringParameters.FiveMoveLeft);
    }

    public void PlaySECompleted()
    {
        CheckAndPlay(StringParameters.SECompleted);
    }
    public void PlayBakingDash()
    {
        CheckAndPlay(StringParameters.BakingDash);
    }
    public void PlayTargetCompleted()
    {
        // Unlike PlayStarCompleted below, target completion passes isMulti true, so completions
        // that come close together each sound.
        CheckAndPlay(StringParameters.TargetCompleted, true);
    }
    public void PlayStarCompleted()
    {
        CheckAndPlay(StringParameters.StarCompleted);
    }
    public void PlayBoosterSelected()
    {
        CheckAndPlay(StringParameters.BoosterSelect);
    }
    public void PlayFireMachine()
    {
        CheckAndPlay(StringParameters.FireMachine);
    }
    public void StopAudio(string id)
    {
        // This skips CheckAndPlay, so any id can be stopped, including clips started with isMulti
        // true.
        AudioController.Stop(id);
    }
}
