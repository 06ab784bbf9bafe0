/*
 * Plays board effects from three roots: colored lines, a honey line with its stick, and bomb
 * particles. The line effects hide all roots, set up the chosen line sprites and then tween them
 * longer while fading them out. The bomb effects restart chosen particle systems. The honey effect
 * slides parts of the honey line and stick, then puts their positions back. The lines, bombs and
 * honeyLines arrays each need at least four, four and three entries for the fixed indexes used
 * here.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialEffect2 : MonoBehaviour
{
	public GameObject line;
	public GameObject honeyLine;
	public GameObject bomb;
	public tk2dSlicedSprite[] lines;
	public tk2dSprite honeyStick;
	public tk2dSlicedSprite[] honeyLines;
	public ParticleSystem[] bombs;
	/// <summary>
	/// The index given to the line effects picks a color from here. Only 0 to 5 are in range.
	/// </summary>
	private string[] sprites = new string[]{"eft_line_red", "eft_line_yellow", "eft_line_green",  "eft_line_blue", "eft_line_purple", "eft_line_orange"
	};

	/// <summary>
	/// Hides all three roots so only the effect being set up shows.
	/// </summary>
	private void Reset()
	{
		line.SetActive( false );
		honeyLine.SetActive( false );
		bomb.SetActive( false );
	}

	/// <summary>
	/// Hides every line first, so lines from an earlier effect that aren't in _lines stay hidden.
	/// Each chosen line then starts at size x by y, centered and opaque.
	/// </summary>
	private void LineReset(List<tk2dSlicedSprite> _lines, int index, int x, int y)
	{
		Reset();
		line.SetActive( true );
		for(int i = 0; i < lines.Length; i++)
		{
			lines[i].gameObject.SetActive( false );
		}

		for(int i = 0; i < _lines.Count; i++)
		{
			_lines[i].dimensions = new Vector2 (x, y);
			_lines[i].spriteName = sprites[index];
			_lines[i].gameObject.SetActive( true );
			_lines[i].transform.localPosition = Vector3.zero;
			_lines[i].color = Color.white;
		}
	}

	/// <summary>
	/// Stops every particle system so the ones played next start over. It does not call Reset, so a
	/// line or honey effect already showing stays active.
	/// </summary>
	private void BombReset()
	{
		bomb.SetActive( true );

		for(int i = 0, end = bombs.Length; i < end; i++)
		{
			bombs[i].Stop();
		}
	}

	private void ResetHoneyLine()
	{
		Reset();
		honeyLine.SetActive( true );
		honeyLine.transform.localPosition = Vector3.zero;
		// Turns on all honey parts and makes them opaque again, since PlayHoneyLine fades them
		// out.
		for(int i = 0 ; i < honeyLines.Length; i++)
		{
			honeyLines[i].gameObject.SetActive( true );
			honeyLines [i].color = Color.white;
		}
		// The middle honey line starts with zero height and grows in PlayHoneyLine.
		honeyLines[1].dimensions = new Vector2 (60, 0);
		honeyStick.color = Color.white;
	}

	public void ShowEffectHorizontal(int index)
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [0]);
		// Grows the line from 60 by 200 to 60 by 1500. The same sizes are used for the vertical, X
		// and cross effects, which differ only in which lines they use.
		LineReset (_lines, index, 60, 200);
		Play (_lines, 60, 1500);
	}

	public void ShowEffectVertical(int index)
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [1]);
		LineReset (_lines, index, 60, 200);
		Play (_lines, 60, 1500);
	}

	public void ShowEffectX(int index)
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [2]);
		_lines.Add (lines [3]);
		LineReset (_lines, index, 60, 200);
		Play (_lines, 60, 1500);
	}

	public void ShowEffectCrossLineX(int index)
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [0]);
		_lines.Add (lines [1]);
		_lines.Add (lines [2]);
		_lines.Add (lines [3]);

		LineReset (_lines, index, 60, 200);
		Play (_lines, 60, 1500);
	}

	/// <summary>
	/// Width x stays fixed while height grows to y over 0.8 s. The fade starts at 0.4 s, so each
	/// line is gone by 1.2 s.
	/// </summary>
	private void Play(List<tk2dSlicedSprite> _lines, int x, int y)
	{
		Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence ();
		for (int i = 0, end = _lines.Count; i < end; i++)
		{
			sequence.Insert (0f, Holoville.HOTween.HOTween.To (_lines [i], 0.8f, new Holoville.HOTween.TweenParms ().Prop ("dimensions", new Vector2 (x, y))));
			sequence.Insert (0.4f, Holoville.HOTween.HOTween.To (_lines [i], 0.8f, new Holoville.HOTween.TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f))));
		}
		sequence.Play ();
	}

	public void ShowEffectBomb()
	{
		BombReset ();
		bombs [0].Play ();
		bombs [1].Play ();
	}

	public void ShowEffectLineBomb(int index)
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [0]);
		_lines.Add (lines [1]);
		// LineReset hides the bomb root, so the lines are set up before the bomb is shown.
		LineReset (_lines, index, 180, 200);

		BombReset ();
		bombs [0].Play ();
		bombs [1].Play ();

		// The 180 width makes these two lines wider than the 60 used by the other line effects.
		Play (_lines, 180, 1500);
	}

	public void ShowEffectRainbowBomb()
	{
		BombReset ();
		// The rainbow bomb uses particle systems 2 and 3, and the plain bomb uses 0 and 1.
		bombs [2].Play ();
		bombs [3].Play ();
	}

	public void ShowEffectRainbowX()
	{
		List<tk2dSlicedSprite> _lines = new List<tk2dSlicedSprite> ();
		_lines.Add (lines [2]);
		_lines.Add (lines [3]);
		// Always uses the purple line and a shorter 400 length.
		LineReset (_lines, (int)JEWEL_COLOR.PURPLE, 60, 200);
		Play (_lines, 60, 400);
	}

    /// <summary>
    /// dimension sets how far the honey stretches. For example, 200 grows the middle line to 60 by
    /// 200, slides the end piece down 4.1 and the stick down 4.4. With the default 0.5 s duration
    /// the fades run from 0.25 s to 0.75 s.
    /// </summary>
    public void PlayHoneyLine(int dimension, bool isHorizontal, float duration = 0.5f)
    {
		ResetHoneyLine ();

		if (isHorizontal) {
			// A 90 degree turn lays the vertical honey line flat for the horizontal case.
			honeyLine.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			honeyStick.spriteName = "img_honeybrush";
		} else {
			honeyLine.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			honeyStick.spriteName = "img_honeystick";
		}

		// Start positions are kept so the sequence's OnComplete can put the moved parts back for
		// the next call.
		Vector3 stickPos = honeyStick.gameObject.transform.localPosition;
		Vector3 rightPos = honeyLines [2].gameObject.transform.localPosition;

		float yGap = 0.0205f * dimension;
		float stickyGap = 0.022f * dimension;

		// Moves, growth and fades all share one sequence, which ends at 1.5 times duration when
		// the last fade ends.
		Holoville.HOTween.Sequence sequence = new Holoville.HOTween.Sequence (new Holoville.HOTween.SequenceParms ().OnComplete (() => {
			honeyStick.gameObject.transform.localPosition = stickPos;
			honeyLines [2].gameObject.transform.localPosition = rightPos;
		}));

		sequence.Insert (0f, Holoville.HOTween.HOTween.To (honeyLines [2].gameObject.transform, duration, new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (rightPos.x, rightPos.y - yGap, rightPos.z))));
		sequence.Insert (0f, Holoville.HOTween.HOTween.To (honeyStick.gameObject.transform, duration, new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (stickPos.x, stickPos.y - stickyGap, stickPos.z))));
		sequence.Insert (0f, Holoville.HOTween.HOTween.To (honeyLines [1], duration, new Holoville.HOTween.TweenParms ().Prop ("dimensions", new Vector2 (60, dimension))));

		// Fades begin halfway through the stretch and last a full duration.
		sequence.Insert (duration * 0.5f, Holoville.HOTween.HOTween.To (honeyLines [0], duration, new Holoville.HOTween.TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f))));
		sequence.Insert (duration * 0.5f, Holoville.HOTween.HOTween.To (honeyLines [1], duration, new Holoville.HOTween.TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f))));
		sequence.Insert (duration * 0.5f, Holoville.HOTween.HOTween.To (honeyLines [2], duration, new Holoville.HOTween.TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f))));

		sequence.Insert (duration * 0.5f, Holoville.HOTween.HOTween.To (honeyStick, duration, new Holoville.HOTween.TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f))));
		sequence.Play ();
	}
}
