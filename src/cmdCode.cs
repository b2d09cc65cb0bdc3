/// <summary>
/// 指令码枚举
/// </summary>
public enum cmdCode
{
    /// <summary>
    /// Only ready is numbered explicitly; the rest follow as 1 through 7.
    /// </summary>
    ready = 0,
    startTime,
    timeDot,
    pauseTime,
    resume,
    player1State,
    player2State,
    playerDead,
}
