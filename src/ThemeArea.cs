/*
 * Drives one theme-area button, locking or unlocking it from the theme's level counts. An area
 * shows "coming soon" until the theme has at least its required level count. It opens only when
 * the previous area's required count has been cleared. Awake must have cached the collider and
 * sprite before UpdateArea is called.
 */
using UnityEngine;

public class ThemeArea : MonoBehaviour 
{
	public THEME_AREA area;
	public tk2dTextMesh areaNumber;
	public GameObject comingSoon;

	private Data.Theme theme;
	private BoxCollider boxCollider;
	private tk2dSprite buttonImage;

	/// <summary>
	/// Each area after ONE starts where the previous area's requirement ends. For example, TWO
	/// starts at 30 and THREE starts at 60.
	/// </summary>
	public int AreaStartLevelIndex {
		get {
			if (area == THEME_AREA.ONE) 
			{
				return 0;
			} 
			else 
			{
				return GetRequireLevelCount (area-1);
			}
		}
	}

	private void Awake()
	{
		boxCollider = GetComponent<BoxCollider> ();
		buttonImage = GetComponent<tk2dSprite> ();
	}

	public void UpdateArea( Data.Theme _theme )
	{
		theme = _theme;
		Invalidate ();
	}

	private void Invalidate()
	{
		int reqireLevel = GetRequireLevelCount (area);

		// For example, area TWO in a theme with 80 levels and 25 cleared: 80 is at least 60, so
		// the area is not "coming soon", but 25 is below 30, so it stays locked with its number
		// shown.
		if (theme.LevelCount < reqireLevel) {
			buttonImage.spriteName = "btn_episode_locked";
			boxCollider.enabled = false;
			areaNumber.gameObject.SetActive (false);
			comingSoon.SetActive (true);
		} else {
			if (area == THEME_AREA.ONE) {
				// The open sprite's suffix is the area's enum value plus one.
				buttonImage.spriteName = "btn_episode_open" + (((int)area)+1).ToString ();
				boxCollider.enabled = true;
			} else {
				int beforeRequiredLevel = GetRequireLevelCount (area-1);
				if (theme.ClearedLevelCount >= beforeRequiredLevel) {
					buttonImage.spriteName = "btn_episode_open" + (((int)area)+1).ToString ();
					boxCollider.enabled = true;
				} else {
					buttonImage.spriteName = "btn_episode_locked";
					boxCollider.enabled = false;
				}
			}
			areaNumber.gameObject.SetActive (true);
			comingSoon.SetActive (false);
		}
	}

	private int GetRequireLevelCount( THEME_AREA _area )
	{
		switch (_area) {
		case THEME_AREA.ONE:
			return 30;
		case THEME_AREA.TWO:
			return 60;
		case THEME_AREA.THREE:
			return 100;
		// Areas past THREE need 9999 levels, so they show "coming soon" unless a theme has that
		// many.
		default:
			return 9999;
		}
	}
}
