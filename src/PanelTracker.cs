using UnityEngine;

/// <summary>
/// Turns the engine's mouse messages on a panel into a drag or a click for the GameManager, as
/// PieceTracker does for pieces.
/// </summary>
public class PanelTracker : MonoBehaviour
{
	Board Owner
	{ get { return enabled && JMFUtils.GM != null ? JMFUtils.GM.FindBoard(transform.localPosition) : null; } }

	void OnMouseDown()
	{
		if (Owner != null)
			JMFUtils.GM.TrackDown(Owner);
	}

	void OnMouseEnter()
	{
		if (Owner != null)
			JMFUtils.GM.TrackEnter(Owner);
	}

	void OnMouseExit()
	{
		if (Owner != null)
			JMFUtils.GM.TrackExit(Owner);
	}

	void OnMouseUp()
	{
		if (Owner != null)
			JMFUtils.GM.TrackUp(Owner);
	}
}
