/// <summary>
/// A colour pie fills the cell. Pieces destroyed beside it colour its slices (GameManager calls
/// ColorPie.SetColor), and it goes when every slice is coloured. Type is the pie's ColorPie.Type.
/// </summary>
public abstract class ColorPiePanel : PanelDefinition
{
    public abstract COLORPIE_TYPE Type { get; }

    public override bool IsFillable()
    {
        return false;
    }

    public override bool IsSwappable()
    {
        return false;
    }
}
