using UnityEngine;

/// <summary>
/// Shortcuts to the board engine of the play scene.
/// </summary>
public static class JMFUtils
{
	/// <summary>
	/// The GameManager of the open play scene; null outside it.
	/// </summary>
	public static GameManager GM { get; set; }

	/// <summary>
	/// Scales the object so its sprite fits one cell of the board.
	/// </summary>
	public static void autoScale(GameObject go)
	{
		Renderer r = go.renderer;
		if (r == null || GM == null)
			return;

		float size = Mathf.Max(r.bounds.size.x, r.bounds.size.y);
		if (size > 0f)
			go.transform.localScale = go.transform.localScale * (GM.Size / size);
	}
}
