/// <summary>
/// Three areas, numbered 0 to 2 in declaration order.
/// </summary>
public enum THEME_AREA
{
    ONE,
    TWO,
    THREE,
}
