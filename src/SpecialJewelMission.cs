/*
 * Shows up to two special-jewel goals for the current level and counts them down as they are
 * collected. OnEnable picks the first two kinds with a positive goal, fills slot A and then slot
 * B, centers a lone slot, and subscribes to collection events. Each event updates the matching
 * count and pulses it. At zero the count is swapped for a complete icon. OnDisable drops the
 * subscription, so each enable adds the handler only once.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SpecialJewelMission : MonoBehaviour
{
	public GameObject goA;
	public GameObject goB;
	public tk2dSprite iconA;
	public tk2dSprite iconB;
	public tk2dSprite completeIconA;
	public tk2dSprite completeIconB;
	public tk2dTextMesh countA;
	public tk2dTextMesh countB;
    /// <summary>
    /// Two slots sit at 0.6 and 2.9. A single slot sits at 1.8, between them.
    /// </summary>
    private readonly Vector3 leftCollectPos = Vector3.right * 0.6f;
    private readonly Vector3 RightCollectPos = Vector3.right * 2.9f;
    private readonly Vector3 centerPos = Vector3.right * 1.8f;

	/// <summary>
	/// Maps each shown jewel kind to its count text, so events for kinds not shown can be ignored.
	/// </summary>
	private Dictionary<SJ_COMBINE_TYPE, tk2dTextMesh> sjDict = new Dictionary<SJ_COMBINE_TYPE, tk2dTextMesh>();

	private void OnEnable()
	{
		sjDict.Clear();
		goA.SetActive(false);
		goB.SetActive(false);
		countA.gameObject.SetActive(true);
		countB.gameObject.SetActive(true);
		completeIconA.gameObject.SetActive(false);
		completeIconB.gameObject.SetActive(false);

		int n = 0;
		// The array index is the SJ_COMBINE_TYPE. For example, {0, 3, 0, 5, 2} puts index 1 with 3
		// in slot A and index 3 with 5 in slot B. Index 4 is never shown because the loop stops
		// after two.
		for(int i = 0; i < JMFUtils.GM.CurrentLevel.specialJewels.Length; i++)
		{
			if(JMFUtils.GM.CurrentLevel.specialJewels[i] <= 0)
			{
				continue;
			}

			if(n == 0)
			{
				goA.SetActive(true);
				sjDict.Add( (SJ_COMBINE_TYPE)i, countA );
				UpdateJewel(iconA, countA, (SJ_COMBINE_TYPE)i, JMFUtils.GM.CurrentLevel.specialJewels[i]);
			}
			else if(n == 1)
			{
				goB.SetActive(true);
				sjDict.Add( (SJ_COMBINE_TYPE)i, countB );
				UpdateJewel(iconB, countB, (SJ_COMBINE_TYPE)i, JMFUtils.GM.CurrentLevel.specialJewels[i]);
			}

			n++;
			if(n == 2)
			{
				break;
			}
		}

		AlignCollectsAtCenter();
		JMFRelay.OnCollectSpecialJewel += OnCollectSpecialJewel;
	}

	private void OnDisable()
	{
		JMFRelay.OnCollectSpecialJewel -= OnCollectSpecialJewel;
	}

	private void OnCollectSpecialJewel (SJ_COMBINE_TYPE type, int remainCount)
	{
		if(!sjDict.ContainsKey(type))
		{
			return;
		}

		// Counts below zero show as 0 and count as complete.
		remainCount = Mathf.Max(0, remainCount);
		tk2dTextMesh textMesh = sjDict[type];
		textMesh.text = remainCount.ToString();
		textMesh.Commit();

		AnimateGain(textMesh.gameObject);
		if(remainCount <= 0)
		{
			// The slot is found by name: the count's parent object must be named "A" for slot A.
			// Any other name uses slot B's complete icon.
			tk2dSprite image = textMesh.transform.parent.name.Equals("A") ? completeIconA : completeIconB;
			image.gameObject.SetActive(true);
			textMesh.gameObject.SetActive(false);

			AnimateGain(image.gameObject);
		}
	}

	/// <summary>
	/// Gives the icon the sprite for the jewel kind and writes the count. A kind not listed keeps
	/// the icon's current sprite.
	/// </summary>
	private void UpdateJewel (tk2dSprite icon, tk2dTextMesh textMesh, SJ_COMBINE_TYPE type, int count)
	{
		string name = null;
		switch (type)
		{
		case SJ_COMBINE_TYPE.L:
			name = "icon_goal_l";
			break;

		case SJ_COMBINE_TYPE.LL:
			name = "icon_goal_l2";
			break;

		case SJ_COMBINE_TYPE.LB:
			name = "icon_goal_dia_l";
			break;

		case SJ_COMBINE_TYPE.LR:
			name = "icon_goal_l_rb";
			break;

		case SJ_COMBINE_TYPE.B:
			name = "icon_goal_dia";
			break;

		case SJ_COMBINE_TYPE.BB:
			name = "icon_goal_dia2";
			break;

		case SJ_COMBINE_TYPE.BR:
			name = "icon_goal_dia_rb";
			break;

		case SJ_COMBINE_TYPE.R:
			name = "rainbow";
			break;

		case SJ_COMBINE_TYPE.RR:
			name = "icon_goal_rb_rb";
			break;

		case SJ_COMBINE_TYPE.X:
			name = "icon_goal_x";
			break;

		case SJ_COMBINE_TYPE.LX:
			name = "icon_goal_l_x";
			break;

		case SJ_COMBINE_TYPE.BX:
			name = "icon_goal_dia_x";
			break;

		case SJ_COMBINE_TYPE.RX:
			name = "icon_goal_x_rb";
			break;

		case SJ_COMBINE_TYPE.XX:
			name = "icon_goal_x2";
			break;
		}
		if (name != null)
		{
			icon.spriteName = name;
		}

		textMesh.text = count.ToString();
		textMesh.Commit();
		// Hides the icon's parent when the count isn't positive.
		icon.transform.parent.gameObject.SetActive( count > 0 );
	}

	private void AlignCollectsAtCenter()
	{
		bool goAActive = goA.activeSelf;
		bool goBActive = goB.activeSelf;
		if(goAActive && goBActive)
		{
			goA.transform.localPosition = leftCollectPos;
			goB.transform.localPosition = RightCollectPos;
		}
		else
		{
			// When neither slot is active, goB is the one moved to the center.
			GameObject go = goAActive ? goA : goB;
			go.transform.localPosition = centerPos;
		}
	}

	/// <summary>
	/// Each object's pulse is tagged with its instance id. Any pulse still running on that object
	/// is completed first, so new pulses don't overlap. The scale goes to 1.5 and back, 0.2 s each
	/// way.
	/// </summary>
	private Tweener AnimateGain (GameObject go)
	{
		HOTween.Complete (go.GetInstanceID());
        TweenParms parameters = new TweenParms().Prop("localScale", Vector3.one * 1.5f).IntId(go.GetInstanceID()).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad);
        return HOTween.To(go.transform, 0.2f, parameters);
	}

}
