/// <summary>
/// PausePopup's result, in OnPauseResult: resume play, replay the level, or go to the world scene.
/// </summary>
public enum PAUSE_RESULT
{
    RESUME,
    RESTART,
    QUIT,
}
