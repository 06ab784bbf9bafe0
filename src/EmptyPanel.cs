/// <summary>
/// No cell: nothing stands in it or is swapped there, and pieces fall past it.
/// </summary>
public class EmptyPanel : PanelDefinition
{
    public override bool IsFillable()
    {
        return false;
    }

    public override bool IsSwappable()
    {
        return false;
    }
}
