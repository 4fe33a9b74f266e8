/// <summary>
/// Sounds a scene's manager plays.
/// </summary>
public interface IAudio
{
    /// <summary>
    /// Starts the scene's music.
    /// </summary>
    void PlayBGM();

    /// <summary>
    /// Plays the button click sound.
    /// </summary>
    void PlayButtonClick();

    /// <summary>
    /// Plays the popup open sound.
    /// </summary>
    void PlayPopupOpen();

    /// <summary>
    /// Plays the popup close sound.
    /// </summary>
    void PlayPopupClose();
}
