/// <summary>
/// The level FailPopup shows as failed.
/// </summary>
public class FailInfo
{
	public Data.Level level;
}
