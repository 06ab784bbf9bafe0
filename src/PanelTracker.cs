/// <summary>
/// Turns the engine's mouse messages on a panel into a drag or a click for the GameManager, as
/// PieceTracker does for pieces.
/// </summary>
public class PanelTracker : PieceTracker
{
	protected override Board Owner
	{ get { return enabled && JMFUtils.GM != null ? JMFUtils.GM.FindBoard(transform.localPosition) : null; } }
}
