/*
 * Shows up to four level goals in a row of slots, each with an icon, a remaining count and a
 * completion check, and keeps them current from game events. UpdateMission reads the goal flags of
 * GM.CurrentLevel in a fixed order. It fills slots from multiTargets, records a mode string for
 * each slot in targetMode, and attaches one handler per goal kind to JMFRelay events, after
 * DeleteEvent has first removed them all. targetMode and multiTargets share indices, so every
 * handler and lookup finds its slot by searching for its mode string. Callers can also ask by item
 * name whether an item is a goal, or get its icon and position, once ChangeTargetName has mapped
 * the name onto a mode string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static JMFUtils;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Mission : MonoBehaviour
{
	/// <summary>
	/// Number of goal slots shown. multiTargets needs at least this many entries, because
	/// UpdateMission indexes it up to MAX_COUNT - 1 without checking its length.
	/// </summary>
	private const int MAX_COUNT = 4;

	/// <summary>
	/// Slot objects, each expected to have children named Icon, Count and CompleteIcon. Slot i
	/// shows the goal whose mode string is targetMode[i].
	/// </summary>
	public GameObject[] multiTargets = null;
	
	/// <summary>
	/// Mode strings of the goals shown, in slot order, such as "ICE", "BLOCKER_" plus a blocker
	/// type, or "JEWEL_2". Every slot lookup goes through this list, so each Add must pair with the
	/// slot filled at the same index.
	/// </summary>
	public List<string> targetMode = new List<string>();

	/// <summary>
	/// Rebuilds the goal row from the current level. Each enabled goal kind takes the next slot,
	/// and the kinds with per-type arrays (blockers, jewels, treasures, special jewels) take one
	/// slot per entry above zero. Example: a level with ice and blockers [0, 3, 2] gives ICE in
	/// slot 0 and the blocker types at indices 1 and 2 in slots 1 and 2. It can be called again for
	/// a new level, because handlers are removed first and the list is cleared, so no handler runs
	/// twice per event.
	/// </summary>
	public void UpdateMission()
	{
		// Runs first so that the += calls below never add a second copy of a handler still
		// attached from an earlier call.
		DeleteEvent();
		
		targetMode.Clear();
		
		// index is the next free slot and grows by one for each goal shown.
		var index = 0;
		string iconName = string.Empty;
		var targetCount = 0;

		// ICE
		if (GM.CurrentLevel.isClearShadedGame)
		{
			// Once all four slots are used, the slots are laid out and the later goals are left
			// out.
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("ICE");
			
			iconName = "obstacle_bgice_01";
			targetCount = GM.ShadedCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.55f);
			
			// This slot is updated only through this event. Its handler reads GM.ShadedCount
			// itself instead of taking a count argument.
			JMFRelay.OnChangeRemainShadeForDisplay += OnChangeRemainShade;

			index++;
		}

		// SNOWMAN;
		if (GM.CurrentLevel.isClearChocolateGame)
		{
			// When a guard like this one fires, the event of the skipped kind also gets no
			// handler, so its changes are never shown.
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);

			targetMode.Add("SNOWMAN");
			
			iconName = "obstacle_snowman";
			targetCount = SnowmanPanel.TotalCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);

			JMFRelay.OnChangeRemainSnowman += OnChangeRemainSnowman;
			
			index++;
		}

		// BLOCKER
		if (GM.CurrentLevel.isClearBlockerGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			for (int i = 0; i < GM.CurrentLevel.blockers.Length; i++)
			{
				// Blocker types with a required count of zero or less get no slot.
				if (GM.CurrentLevel.blockers[i] <= 0) { continue; }

				multiTargets[index].SetActive(true);
				
				// The array index is cast to BLOCKER_TYPE, so the order of blockers follows that
				// enum.
				iconName = MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i);
				targetCount = GM.CurrentLevel.blockers[i];
				// OnCollectBlockerForDisplay rebuilds the same "BLOCKER_" + type string to find
				// this slot again.
				targetMode.Add("BLOCKER_" + (BLOCKER_TYPE)i);
				SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);
				
				index++;
				
				// Stops at the last slot. Any goal kind checked after this one then meets its
				// guard and returns.
				if (index >= MAX_COUNT) { break; }
			}

			// The handler is added only when the event has no subscriber at all at this point. It
			// is added even if no blocker entry got a slot.
			if (JMFRelay.OnCollectBlockerForDisplay == null)
			{
				JMFRelay.OnCollectBlockerForDisplay += OnCollectBlockerForDisplay;
			}
		}

		// CAGE;
		if (GM.CurrentLevel.isClearCageGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("CAGE");
			
			iconName = "wire_cage";
			targetCount = CagePanel.TotalCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.55f);

			JMFRelay.OnChangeRemainCage += OnChangeRemainCage;

			index++;
		}

		// SNOW
		if (GM.CurrentLevel.isClearSnowGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);

			targetMode.Add("SNOW");

			iconName = "obstacle_snow_01";
			targetCount = SnowPanel.GetTotalDurability();
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);

			JMFRelay.OnChangeRemainSnow += OnChangeRemainSnow;

			index++;
		}

		// COLORICING;
		if (GM.CurrentLevel.isClearIcingGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("ICING");
			
			iconName = "icon_goal_gum";
			targetCount = ColorIcingPanel.TotalCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);

			JMFRelay.OnChangeRemainIcing += OnChangeRemainIcing;

			index++;
		}

		// TIMEBOMB;
		if (GM.CurrentLevel.isClearTimeBombGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("TIMEBOMB");
			
			iconName = "icon_goal_tb";
			targetCount = TimeBomb.TotalCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);

			JMFRelay.OnChangeRemainTimeBomb += OnChangeRemainTimeBomb;

			index++;
		}

		// MYSTERY;
		if (GM.CurrentLevel.isClearMysteryGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("MYSTERY");
			
			iconName = "icon_goal_mhat";
			targetCount = Mystery.TotalCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);

			JMFRelay.OnChangeRemainMystery += OnChangeRemainMystery;

			index++;
		}

		// GET TYPES
		if (GM.CurrentLevel.isGetTypesGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			// Counts the jewel slots filled, so the event is subscribed only when at least one
			// jewel type is shown. A numToGet array that is empty or holds only zeros subscribes
			// nothing.
			int slotCount = 0;
			for (int i = 0; i < GM.CurrentLevel.numToGet.Length; i++)
			{
				if (GM.CurrentLevel.numToGet[i] <= 0) { continue; }
					
				multiTargets[index].SetActive(true);
				
				iconName = MissionHelper.GetJewelSpriteName(i);
				targetCount = GM.CurrentLevel.numToGet[i];
				// The mode is "JEWEL_" plus the array index, which OnCollectJewel matches against
				// its index argument.
				targetMode.Add("JEWEL_" + i);
				SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);
				
				slotCount++;
				index++;
				
				if (index >= MAX_COUNT) { break; }
			}

			if (slotCount > 0)
			{
				JMFRelay.OnCollectJewel += OnCollectJewel;
			}
		}

		// TREARSURE;
		if (GM.CurrentLevel.isTreasureGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			for (int i = 0; i < GM.CurrentLevel.treasures.Length; i++)
			{
				if (GM.CurrentLevel.treasures[i] <= 0) { continue; }

				multiTargets[index].SetActive(true);
				
				iconName = MissionHelper.GetTreasureSpriteName((TREASURE_TYPE)i);
				targetCount = GM.CurrentLevel.treasures[i];
				// ChangeTargetName maps item names such as "IcePop" onto these "INGREDIENT_"
				// strings.
				targetMode.Add("INGREDIENT_" + (TREASURE_TYPE)i);
				SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);
				
				index++;
				
				if (index >= MAX_COUNT) { break; }
			}

			// Same rule as for blockers: added only when the event has no subscriber yet.
			if (JMFRelay.OnCollectTreasureForDisplay == null)
			{
				JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;
			}
		}

		// SPECIAL JEWEL;
		if (GM.CurrentLevel.isSpecialJewelGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			int slotCount = 0;
			for (int i = 0; i < GM.CurrentLevel.specialJewels.Length; i++)
			{
				if (GM.CurrentLevel.specialJewels[i] <= 0) { continue; }
					
				multiTargets[index].SetActive(true);
				
				iconName = MissionHelper.GetSpecialJewelSpriteName((SJ_COMBINE_TYPE)i);
				targetCount = GM.CurrentLevel.specialJewels[i];
				targetMode.Add("SPECIAL_JEWEL_" + (SJ_COMBINE_TYPE)i);
				// The rainbow is drawn at a smaller scale than the other special jewels.
				if (i == (int)SJ_COMBINE_TYPE.R)
				{ 
					SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);
				}
				else
				{ 
					SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);
				}

				slotCount++;
				index++;
				
				if (index >= MAX_COUNT) { break; }
			}

			if (slotCount > 0)
			{
				JMFRelay.OnCollectSpecialJewel += OnCollectSpecialJewel;
			}
		}

		// PENGUIN;
		if (GM.CurrentLevel.isPenguinGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
			
			targetMode.Add("PENGUIN");
			
			iconName = "icon_goal_marsh";
			// The starting count comes from level data here. Snowman, cage, icing and similar
			// goals instead read totals from their panel classes.
			targetCount = GM.CurrentLevel.numberOfPenguin;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);

			JMFRelay.OnChangeRemainPenguinForDisplay += OnChangeRemainPenguinForDisplay;

			index++;
		}

		// YETI;
		if (GM.CurrentLevel.isYetiGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }

			multiTargets[index].SetActive(true);
	
			targetMode.Add("YETI");
			
			iconName = "mission_yeti";
			// Starts from the yeti's current health. OnChangeYetiHealth then shows each health
			// value it is sent.
			targetCount = GM.YetiHealth;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.7f);

			JMFRelay.OnChangeYetiHealth += OnChangeYetiHealth;

			index++;
		}
		
		// CAKE;
		if (GM.CurrentLevel.isClearCakeGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }
			
			multiTargets[index].SetActive(true);
					
			targetMode.Add("CAKE");
	
			iconName = "icon_goal_icecreamcake";
			targetCount = GM.CakeCount;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);
	
			JMFRelay.OnChangeRemainCake += OnChangeRemainCake;
	
			index++;
		}

		// CHAMELEON;
		if (GM.CurrentLevel.isClearChameleonGame)
		{
			if (index >= MAX_COUNT) { SettingTargetObject(); return; }
			
			multiTargets[index].SetActive(true);
					
			targetMode.Add("CHAMELEON");
	
			iconName = "icon_goal_ch";
			targetCount = GM.CurrentLevel.numberOfChameleon;
			SetTargetInfo(multiTargets[index], iconName, targetCount, 0.85f);
	
			JMFRelay.OnChangeRemainChameleon += OnChangeRemainChameleon;
	
			index++;
		}

		// Positions the filled slots and hides the rest, so slots left on from an earlier call are
		// switched off at this point.
		SettingTargetObject();
	}

	/// <summary>
	/// Fills one slot. It sets the Icon sprite at the given uniform scale, writes the count, and
	/// hides the completion check so that a slot reused from an earlier call starts unticked. An
	/// empty iconName hides the icon instead. The Icon, Count and CompleteIcon children must all
	/// exist under target.
	/// </summary>
	public void SetTargetInfo(GameObject target, string iconName, int targetCount, float iconSize)
	{
		tk2dSprite icon = target.transform.Find("Icon").GetComponent<tk2dSprite>();
		if (iconName != string.Empty)
		{
			icon.SetSprite(iconName);
			icon.scale = Vector3.one * iconSize;
			icon.gameObject.SetActive(true);
		}
		else
		{
			icon.gameObject.SetActive(false);
		}

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		countText.text = targetCount.ToString();
		// Commit applies the new text to the tk2d text mesh.
		countText.Commit();
		countText.gameObject.SetActive(true);
		
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		checkIcon.SetActive(false);
	}

	/// <summary>
	/// True when the item, after name mapping, is one of the goals shown now. A goal left out by
	/// the four-slot cap is not in targetMode, so it reports false.
	/// </summary>
	public bool IsContainTarget(string itemName)
	{
		string mode = ChangeTargetName(itemName);
		return targetMode.Contains(mode);
	}
	
	//-----------------------------------------------------------------------
	// 어쩔수 없이 아이템이름을 다르게 찾아야하는 경우에 ㅜㅜ
	private string ChangeTargetName(string itemName) 
	{
		// Names not listed pass through unchanged, so callers can also pass a mode string such as
		// "YETI" directly. Each mapped value must equal the string UpdateMission built for that
		// goal, or the lookup finds nothing.
		if (itemName == "Penguin") { itemName = "PENGUIN"; }
		else if (itemName == "IcePop") { itemName = "INGREDIENT_ICE_POP"; }
		else if (itemName == "IcecreamCone") { itemName = "INGREDIENT_ICECREAM_CONE"; }
		else if (itemName == "CollectPenguin") { itemName = "INGREDIENT_COLLECT_PENGUIN"; }
		else if (itemName == "Collect04") { itemName = "INGREDIENT_COLLECT04"; }
		else if (itemName == "Collect05") { itemName = "INGREDIENT_COLLECT05"; }
		else if (itemName == "Shaded") { itemName = "ICE"; }
		else if (itemName == "SpiralSnow") { itemName = "BLOCKER_SPIRALSNOW"; }
		else if (itemName == "Jollyfish1") { itemName = "BLOCKER_JOLLYFISH"; }
		else if (itemName == "Snow") { itemName = "SNOW"; }
		else if (itemName == "Cage") { itemName = "CAGE"; }
		else if (itemName == "Icing") { itemName = "ICING"; }
		else if (itemName == "Cake") { itemName = "CAKE"; }

		return itemName;
	}

	/// <summary>
	/// Returns the world position of the goal's Icon child, or Vector3.zero when the slot has no
	/// Icon. The slot itself is used without a null check, so itemName must map to a goal shown
	/// now; IsContainTarget answers that beforehand.
	/// </summary>
	public Vector3 GetTargetPosition(string itemName)
	{
		Vector3 retval = Vector3.zero;
		
		GameObject target = null;
		
		string mode = ChangeTargetName(itemName);
		
		target = GetTargetObject(mode);
		Transform icon = target.transform.Find("Icon");
		if (icon != null)
		{
			retval = icon.transform.position;
		}

		return retval;
	}

	/// <summary>
	/// Returns the tk2dSprite on the goal's Icon. It has the same precondition as
	/// GetTargetPosition, and the Icon child must exist.
	/// </summary>
	public tk2dSprite GetTargetIcon(string itemName)
	{
		GameObject target = null;
		
		string mode = ChangeTargetName(itemName);
		
		target = GetTargetObject(mode);
		tk2dSprite icon = target.transform.Find("Icon").GetComponent<tk2dSprite>();

		return icon;
	}

	/// <summary>
	/// Detaches every handler UpdateMission can attach, so a later UpdateMission starts with none
	/// of this object's handlers attached.
	/// </summary>
	public void DeleteEvent()
	{
		if (JMFRelay.OnChangeRemainShadeForDisplay != null)
		{
			JMFRelay.OnChangeRemainShadeForDisplay -= OnChangeRemainShade;
		}

		if (JMFRelay.OnChangeRemainSnowman != null)
		{
			JMFRelay.OnChangeRemainSnowman -= OnChangeRemainSnowman;
		}
		
		if (JMFRelay.OnChangeRemainCage != null)
		{
			JMFRelay.OnChangeRemainCage -= OnChangeRemainCage;
		}

		if (JMFRelay.OnChangeRemainSnow != null)
		{
			JMFRelay.OnChangeRemainSnow -= OnChangeRemainSnow;
		}

		if (JMFRelay.OnChangeRemainIcing != null)
		{
			JMFRelay.OnChangeRemainIcing -= OnChangeRemainIcing;
		}

		if (JMFRelay.OnChangeRemainTimeBomb != null)
		{
			JMFRelay.OnChangeRemainTimeBomb -= OnChangeRemainTimeBomb;
		}

		if (JMFRelay.OnChangeRemainMystery != null)
		{
			JMFRelay.OnChangeRemainMystery -= OnChangeRemainMystery;
		}
		
		if (JMFRelay.OnChangeRemainCake != null)
		{
			JMFRelay.OnChangeRemainCake -= OnChangeRemainCake;
		}
		
		if (JMFRelay.OnChangeRemainChameleon != null)
		{
			JMFRelay.OnChangeRemainChameleon -= OnChangeRemainChameleon;
		}
		
		// GET TYPES;
		if (JMFRelay.OnCollectJewel != null)
		{
			JMFRelay.OnCollectJewel -= OnCollectJewel;
		}
		
		if (JMFRelay.OnCollectTreasureForDisplay != null)
		{
			JMFRelay.OnCollectTreasureForDisplay -= OnCollectTreasureForDisplay;
		}
		
		if (JMFRelay.OnCollectSpecialJewel != null)
		{
			JMFRelay.OnCollectSpecialJewel -= OnCollectSpecialJewel;
		}

		if (JMFRelay.OnCollectBlockerForDisplay != null)
		{
			JMFRelay.OnCollectBlockerForDisplay -= OnCollectBlockerForDisplay;
		}
		
		if (JMFRelay.OnChangeRemainPenguinForDisplay != null)
		{
			JMFRelay.OnChangeRemainPenguinForDisplay -= OnChangeRemainPenguinForDisplay;
		}
		
		if (JMFRelay.OnChangeYetiHealth != null)
		{
			JMFRelay.OnChangeYetiHealth -= OnChangeYetiHealth;
		}
	}
	
	/// <summary>
	/// Every goal handler below follows the same pattern. It finds the slot by mode string and
	/// writes the new count, then pulses the count and the slot. At zero or below it swaps the
	/// count for the completion check and pulses that too. The null return covers an event for a
	/// type that got no slot.
	/// </summary>
	private void OnChangeRemainShade()
	{
		GameObject target = GetTargetObject("ICE");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		// The count is read from GM because this event carries no argument.
		int remainCount = GM.ShadedCount;
		
		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		countText.text = remainCount.ToString();
		
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		// Count and slot are pulsed on every change, not only at completion.
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		// A count of zero or below marks the goal done: the number is hidden and the check is
		// shown. Only SetTargetInfo hides the check again, on the next UpdateMission.
		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainSnowman(int snowmanCount)
	{
		GameObject target = GetTargetObject("SNOWMAN");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = snowmanCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (snowmanCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnCollectBlockerForDisplay(BLOCKER_TYPE type, int remainCount)
	{
		// Matches the string UpdateMission stored for this blocker type. A type cut off by the
		// slot cap gives null, and the update is dropped.
		GameObject target = GetTargetObject("BLOCKER_" + type);
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = remainCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);
			
			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnCollectTreasureForDisplay(TREASURE_TYPE type, int remainCount)
	{
		// Matches the "INGREDIENT_" + type string stored by UpdateMission. A treasure type without
		// a slot gives null.
		GameObject target = GetTargetObject("INGREDIENT_" + type);
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = remainCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);
			
			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainCage(int cageCount)
	{
		GameObject target = GetTargetObject("CAGE");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = cageCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (cageCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainSnow(int snowCount)
	{
		GameObject target = GetTargetObject("SNOW");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = snowCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (snowCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainIcing(int icingCount)
	{
		GameObject target = GetTargetObject("ICING");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = icingCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (icingCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainTimeBomb(int timeBombCount)
	{
		GameObject target = GetTargetObject("TIMEBOMB");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = timeBombCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (timeBombCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainMystery(int mysteryCount)
	{
		GameObject target = GetTargetObject("MYSTERY");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = mysteryCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (mysteryCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);
			
			AnimateGain(checkIcon.gameObject);
		}
	}
	
	private void OnChangeRemainCake(int remainCount)
	{
		GameObject target = GetTargetObject("CAKE");
		Debugger.Assert(target != null);
		if (target == null) { return; }
		
		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = remainCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);
			
			AnimateGain(checkIcon.gameObject);
		}
	}
	
	private void OnChangeRemainChameleon(int remainCount)
	{
		GameObject target = GetTargetObject("CHAMELEON");
		Debugger.Assert(target != null);
		if (target == null) { return; }
		
		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;
		
		countText.text = remainCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);
		
		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);
			
			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnCollectJewel(int index, int remainCount) 
	{
		// index is the position in numToGet, matching "JEWEL_" + i in UpdateMission.
		GameObject target = GetTargetObject("JEWEL_" + index);
		Debugger.Assert(target != null);
		if (target == null) { return; }
		
		// Negative counts become 0, e.g. -2 is written as 0 and marks the goal done.
		remainCount = Mathf.Max(0, remainCount);
		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;

		countText.text = remainCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);

		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}
	
	private void OnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remainCount)
	{
		// Matches "SPECIAL_JEWEL_" + type from UpdateMission. Its count is clamped at 0 below, as
		// for jewels.
		GameObject target = GetTargetObject("SPECIAL_JEWEL_" + type);
		Debugger.Assert(target != null);
		if (target == null) { return; }

		remainCount = Mathf.Max(0, remainCount);
		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;

		countText.text = remainCount.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);

		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeRemainPenguinForDisplay(int remainCount)
	{
		GameObject target = GetTargetObject("PENGUIN");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;

		countText.text = remainCount.ToString();
		
		AnimateGain(countText.gameObject);
		AnimateGain(target);

		if (remainCount <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	private void OnChangeYetiHealth(int health)
	{
		GameObject target = GetTargetObject("YETI");
		Debugger.Assert(target != null);
		if (target == null) { return; }

		tk2dTextMesh countText = target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject checkIcon = target.transform.Find("CompleteIcon").gameObject;

		// Health is shown in the Count text, and zero health marks the goal done.
		countText.text = health.ToString();

		AnimateGain(countText.gameObject);
		AnimateGain(target);

		if (health <= 0)
		{
			checkIcon.gameObject.SetActive(true);
			countText.gameObject.SetActive(false);

			AnimateGain(checkIcon.gameObject);
		}
	}

	/// <summary>
	/// Maps a mode string to its slot through the shared index of targetMode and multiTargets.
	/// Returns null for a mode not shown or an index past the array.
	/// </summary>
	private GameObject GetTargetObject(string mode)
	{
		int index = GetTargetIndexByMode(mode);
		if (index == -1 || index > multiTargets.Length - 1) { return null; }

		return multiTargets[index];
	}

	/// <summary>
	/// Linear search that returns the first matching slot index, or -1.
	/// </summary>
	private int GetTargetIndexByMode(string mode)
	{
		for (int i = 0; i < targetMode.Count; i++)
		{
			if (targetMode[i] == mode) { return i; }
		}

		return -1;
	}

	/// <summary>
	/// Centres the filled slots in a row 1.11 apart around local x = 0 and hides the rest. The
	/// first x is -0.555 * (n - 1), half the spacing per gap. For n = 3 the positions are -1.11, 0
	/// and 1.11; for n = 4 they are -1.665, -0.555, 0.555 and 1.665. With n = 0 every slot is
	/// hidden.
	/// </summary>
	private void SettingTargetObject() 
	{
		int maxCount = targetMode.Count;
		const float dist = 1.11f;
		Vector3 pos = new Vector3(-(dist - 0.555f) * (maxCount - 1), 0f, 0f);
		for (int i = 0, len = multiTargets.Length; i < len; i++)
		{
			if (i < maxCount)
			{
				multiTargets[i].transform.localPosition = pos;
				multiTargets[i].SetActive(true);

				pos.x += dist;
			}
			else 
			{
				multiTargets[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// True only when none of the fifteen goal flags that UpdateMission reads is set.
	/// </summary>
	private bool IsBasicMode()
	{
		if (GM.CurrentLevel.isClearShadedGame) { return false; }
		if (GM.CurrentLevel.isClearChocolateGame) { return false; }
		if (GM.CurrentLevel.isClearBlockerGame) { return false; }
		if (GM.CurrentLevel.isClearCageGame) { return false; }
		if (GM.CurrentLevel.isClearSnowGame) { return false; }
		if (GM.CurrentLevel.isClearIcingGame) { return false; }
		if (GM.CurrentLevel.isClearTimeBombGame) { return false; }
		if (GM.CurrentLevel.isClearMysteryGame) { return false; }
		if (GM.CurrentLevel.isGetTypesGame) { return false; }
		if (GM.CurrentLevel.isTreasureGame) { return false; }
		if (GM.CurrentLevel.isSpecialJewelGame) { return false; }
		if (GM.CurrentLevel.isPenguinGame) { return false; }
		if (GM.CurrentLevel.isYetiGame) { return false; }
		if (GM.CurrentLevel.isClearCakeGame) { return false; }
		if (GM.CurrentLevel.isClearChameleonGame) { return false; }
		return true;
	}

	/// <summary>
	/// Pulses an object's localScale up to 1.5 and back, 0.2 s per leg over two yoyo loops, keyed
	/// by the object's instance ID.
	/// </summary>
	private Tweener AnimateGain(GameObject go)
	{
		// Finishes any pulse still running on the same object first, so a new pulse starts from
		// the resting scale rather than mid-growth and tweens do not pile up.
		HOTween.Complete(go.GetInstanceID());
		TweenParms parms = new TweenParms().Prop("localScale", Vector3.one * 1.5f).
		IntId(go.GetInstanceID()).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad);
		return HOTween.To(go.transform, 0.2f, parms);
	}
}
