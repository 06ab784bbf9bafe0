public enum JMF_GAMESTATE
{
    READY,
    PLAY,
    BONUS,
    GAMEOVER,
}
