/// <summary>
/// Eight words, numbered 0 (GOOD) to 7 (BONUS) in declaration order.
/// </summary>
public enum WORD_TYPE
{
    GOOD,
    GREAT,
    FANTASTIC,
    PERFECT,
    AWESOME,
    CRAZY,
    SHUFFLE,
    BONUS,
}
