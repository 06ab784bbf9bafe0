/// <summary>
/// SpecialFive gives R when it goes off, and LR, BR, RX or RR for a swap.
/// </summary>
public enum SJ_COMBINE_TYPE
{
    L,
    LL,
    LB,
    LR,
    B,
    BB,
    BR,
    R,
    RR,
    X,
    LX,
    BX,
    RX,
    XX,
}
