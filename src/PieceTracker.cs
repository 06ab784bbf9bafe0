using UnityEngine;

/// <summary>
/// Turns the engine's mouse messages on a piece into a drag or a click for the GameManager: a press,
/// then the pointer entering a neighbouring piece drags toward it; a release before the pointer has
/// left the piece is a click.
/// </summary>
public class PieceTracker : MonoBehaviour
{
	/// <summary>
	/// The board under the tracked object, or null while it is off play.
	/// </summary>
	protected virtual Board Owner
	{
		get
		{
			Block block = GetComponent<Block>();
			return enabled && JMFUtils.GM != null && block != null && block.Owner != null ? block.Owner.Owner : null;
		}
	}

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
			JMFUtils.GM.TrackUp();
	}
}
