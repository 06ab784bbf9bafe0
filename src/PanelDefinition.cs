using UnityEngine;
using System;

/// <summary>
/// One kind of panel, a component of the board object; its index among the board object's panel
/// definitions is the panel kind of the level layout. This base is the plain cell (default, creator,
/// portals): it holds a piece, lets it move and leaves hits to the piece.
/// </summary>
public class PanelDefinition : MonoBehaviour
{
	/// <summary>
	/// Pooled panel prefabs; the board shows prefabs[durability - 1] (the last one past the end). None
	/// shows nothing.
	/// </summary>
	public GameObject[] prefabs;
	public int destroyScore;

	public GameManager GM
	{ get { return JMFUtils.GM; } }

	/// <summary>
	/// A piece may stand in the cell and fall into it.
	/// </summary>
	public virtual bool IsFillable()
	{
		return true;
	}

	/// <summary>
	/// The piece in the cell may be swapped and fall out of it.
	/// </summary>
	public virtual bool IsSwappable()
	{
		return true;
	}

	/// <summary>
	/// A match beside the cell hits it.
	/// </summary>
	public virtual bool IsSplashHittable()
	{
		return false;
	}

	/// <summary>
	/// A hit on the cell. True when the panel takes it, so the piece stays; score takes what it earns.
	/// A panel worn out goes with bd.ResetPanel(GM.PanelDefinitions[0], 0).
	/// </summary>
	public virtual bool HitPanel(Board bd, ref int score)
	{
		return false;
	}

	/// <summary>
	/// Takes a layer off the panel of bd, the last leaving a plain cell; a copy of the panel object
	/// flies to the goal of that name, and onComplete runs when it lands.
	/// </summary>
	protected void CollectLayer(Board bd, string name, Action onComplete)
	{
		GameObject go = BMPool.GetItem(bd.PanelGO.name, GM.transform);
		go.transform.position = bd.PanelGO.transform.position;

		if (bd.PanelDurability > 1)
			bd.ResetPanel(this, bd.PanelDurability - 1);
		else
			bd.ResetPanel(GM.PanelDefinitions[0], 0);

		GM.AnimateGainMissionItem(go, name, onComplete);
	}
}
