/// <summary>
/// Board neighbours; FindFrogBoard casts 0 to 3, so the first four are the straight sides.
/// </summary>
public enum JMF_DIRECTION
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
    UPLEFT,
    UPRIGHT,
    DOWNLEFT,
    DOWNRIGHT,
}
