/// <summary>
/// Kinds of colour pie; ColorPiePanel.Type reports which one a panel is.
/// </summary>
public enum COLORPIE_TYPE
{
    FIVE,
    SIX,
}
