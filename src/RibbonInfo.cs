/// <summary>
/// What RibbonPopup shows: the level's goals before play, or the fireworks after a win.
/// </summary>
public class RibbonInfo
{
	public RibbonType type;
	public Data.Level level;
}
