/*
 * Prepares and shows the pre-level screen for one Data.Level. On entry it first brings older level
 * data into a fixed shape: arrays are resized to fixed lengths, and legacy treasure and
 * spiral-snow fields move into the newer arrays. It then fills the title, stars, best score, goal
 * icons and booster slots. ShowTutorial may grant a booster once, play a slide-in notice while the
 * scene is locked, and only then call ArrangeBoosterItem. Play spends the selected boosters, saves
 * the wallet and closes with READY_RESULT.PLAY.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using Holoville.HOTween;

public class PlayReadyPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public Camera cam;
	public tk2dTextMesh title;
	public tk2dTextMesh bestScore;
	public GameObject[] stars;
	public GameObject[] missions;
	public BoosterItem[] items;

	public GameObject tutorialRoot;
	public GameObject tutorial;
	public tk2dTextMesh msg;
	public GameObject itemMask; 
	public GameObject playButton;
	public GameObject hand;
	public GameObject episodeReward;
	
	/// <summary>
	/// Parallel to missions: slot i holds the Icon sprite and Text mesh found under missions[i] in
	/// Awake.
	/// </summary>
	tk2dSprite[] missionIcons;
	tk2dTextMesh[] missionTexts;

	#region | IHanlderBase |
	void Awake()
	{
		Director.InspectPublicField(this);

		// Caches each goal slot's child components once, so ArrangeMission can refill them on
		// every opening without searching again.
		int count = missions.Length;
		missionIcons = new tk2dSprite[count];
		missionTexts = new tk2dTextMesh[count];
		for (int i = 0; i < count; i++)
		{
			missionIcons[i] = missions[i].transform.Find("Icon").GetComponent<tk2dSprite>();
			missionTexts[i] = missions[i].transform.Find("Text").GetComponent<tk2dTextMesh>();
		}
	}

	public void DoDataExchange()
	{ }
	#endregion


	#region | IPopupWnd |
	public void OnEnterPopup(object param)
	{
		Debugger.Assert(param is Data.Level, "PlayReadyPopupHandler.OnEnterPopup : Param is wrong.");

		Data.Level level = (Data.Level)param;

		episodeReward.SetActive(false);

		Data.Episode ep = DataContainer<Data.Root>.Data.GetEpisode(DataContainer<Data.Root>.Data.currentTheme, level);
		int lastIndex = ep.levels.Count - 1;		
		// The episode reward badge shows only when this is the episode's last level and its reward
		// has not been gained yet.
		if (level == ep.levels[lastIndex]
			&& ep.record.GainedReward == false)
		{			
			episodeReward.SetActive(true);
		}

		//specialJewels size (14).
		{
			int[] old = level.specialJewels;
			// Resizes specialJewels to exactly 14 entries: shorter arrays are padded with zeros
			// and longer ones are cut off, so ArrangeMission's loop covers a fixed set of types.
			level.specialJewels = new int[14];
			for (int i = 0; i < 14; i++)
			{
				if (i < old.Length)
				{
					level.specialJewels[i] = old[i];
				}
				else
				{
					level.specialJewels[i] = 0;
				}
			}
		}
		{
            // Rebuilds treasures as five slots. Existing values are copied first, then a non-zero
            // icePop overrides slot 0 and a non-zero icecreamCone overrides slot 1.
            int[] save = new int[5];
            {
                if (level.treasures != null)
                {
                    for (int i = 0, len = level.treasures.Length; i < len; i++)
                    {
                        save[i] = level.treasures[i];
                    }
                }

                level.treasures = new int[5];

                if (level.icePop != 0)
                {
                    save[0] = level.icePop;
                }

                if (level.icecreamCone != 0)
                {
                    save[1] = level.icecreamCone;
                }

                for (int i = 0, len = 5; i < len; i++)
                {
                    level.treasures[i] = save[i];
                }
            }
            //blockers size (2).
            {
                // Blockers end up with exactly BLOCKER_TYPE.MAX_COUNT entries, which
                // ArrangeMission indexes by BLOCKER_TYPE; entries not supplied stay 0.
                int[] blockers = new int[(int)BLOCKER_TYPE.MAX_COUNT];
                {
                    if (level.blockers != null)
                    {
                        for (int i = 0, len = level.blockers.Length; i < len; i++)
                        {
                            blockers[i] = level.blockers[i];
                        }
                    }
                }

                level.blockers = blockers;
            }

            //blockerInfos size (2).
            {
                // Every slot starts with a fresh ImpressionInfo, and entries from the level
                // replace them only where they exist. Even a null or short source array leaves a
                // full-length array.
                Data.ImpressionInfo[] blockerInfos = new Data.ImpressionInfo[(int)BLOCKER_TYPE.MAX_COUNT];
                for (int i = 0, len = (int)BLOCKER_TYPE.MAX_COUNT; i < len; i++)
                {
                    blockerInfos[i] = new Data.ImpressionInfo();
                }

                if (level.blockerInfos != null)
                {
                    for (int i = 0, len = (int)BLOCKER_TYPE.MAX_COUNT; i < len; i++)
                    {
                        if (i < level.blockerInfos.Length)
                        {
                            blockerInfos[i] = level.blockerInfos[i];
                        }
                    }
                }

                level.blockerInfos = blockerInfos;
            }
        }

		#region | Temporary Codes | Data Capsulization
		// Moves the flat spiral-snow fields into blockerInfos[SPIRALSNOW]. It then resets them so
		// a later entry with the same level object does not copy them again, because
		// enableSpiralSnow is now false.
		if (level.enableSpiralSnow)
		{
			level.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW].enable = level.enableSpiralSnow;
			level.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW].interval = level.movePerSpiralSnow;
			level.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW].minCount = level.minSpiralSnowCount;
			level.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW].maxCount = level.maxSpiralSnowCount;
			level.blockerInfos[(int)BLOCKER_TYPE.SPIRALSNOW].spawnCount = level.spiralSnowSpawnCountPerMove;

			level.enableSpiralSnow = false;
			level.movePerSpiralSnow = 0;
			level.minSpiralSnowCount = 1;
			level.maxSpiralSnowCount = 1;
			level.spiralSnowSpawnCountPerMove = 0;
		}
		#endregion
 		title.text = string.Format("LEVEL {0}", level.GlobalIndex);
		title.Commit();

		for (int i = 0; i < stars.Length; i++)
		{
			// Star i shows when i is below the recorded grade, so grade 2 lights the first two
			// stars.
			stars[i].SetActive(i < level.record.Grade);
		}
		ArrangeMission(level);

		// A score of 12345 shows as "12,345" under a culture that groups digits with commas; 0
		// shows as "0".
		bestScore.text = string.Format("Best Score: {0:#,###0}", level.record.Score);
		bestScore.Commit();

		tutorialRoot.SetActive(false);
		// Boosters are locked first. The reset must come before ShowTutorial, which unlocks slots,
		// in some cases only after its animation ends.
		ResetBoosterItem();
		ShowTutorial(level.GlobalIndex);

		BMSoundHelper.Play("popup");
	}


	public void OnLeavePopup()
	{
	}
	#endregion


	#region | Input Message Methods |
	/// <summary>
	/// Set while the scene is locked, so the back button cannot close the popup during the tutorial
	/// slide-in or booster spending.
	/// </summary>
	bool locked = false;
	void OnEscape()
	{
		if (!locked)
		{
			Scene.ClosePopup(READY_RESULT.CLOSE);
		}
	}
	#endregion


	#region | OnClick(tk2dUIItem item) |
	void OnClickClose(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup(READY_RESULT.CLOSE);
	}

	void OnClickPlay(tk2dUIItem item)
	{
		Scene.Lock();
        locked = true;

		// 전역에 마지막으로 장착된 부스터 정보 해제.
		GameManager.EquipItems(false, false, false);

		// 선택된 부스터 갯수 차감.
		for (int i = 0; i < items.Length; i++)
		{
			// Each selected booster costs one unit. The enum name in lower case is the wallet key,
			// so EXTRA_MOVE spends "extra_move", the same key that ShowTutorial grants.
			if (items[i].isOn)
			{
				string type = items[i].type.ToString();
				Wallet.Use(type.ToLower(), 1);

				GameManager.EquipItems(items[i].type, true);
			}
		}
		// Saves the wallet once after all deductions, before the popup closes.
		Wallet.Save();

        Scene.Unlock();
        locked = false;

		// 게임 상태 설정
		Scene.ClosePopup(READY_RESULT.PLAY);

		BMSoundHelper.Play("ice_crush_click");
	}
	#endregion
	/// <summary>
	/// Fills the goal slots in a fixed order: collect goals, jewels, treasures, special jewels,
	/// then create-and-destroy goals. Index counts the filled slots. Multi-entry goals add one slot
	/// per entry with a positive count, and the last step centers the used slots and hides the
	/// rest.
	/// </summary>
	void ArrangeMission(Data.Level level)
	{
		Debugger.Assert(null != level, "PlayReadyPopupHandler.ArrangeMission : Level is null.");

		#region | object collect goals (4in1, snowmen, 12in1) |
		int index = 0;
		if (level.isClearShadedGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.55f;
            missionIcons[index].spriteName = "obstacle_bgice_01";
			missionTexts[index].text = level.ShadeCount.ToString();;
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearChocolateGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
            missionIcons[index].spriteName = "obstacle_snowman";
			missionTexts[index].text = level.SnowmanCount.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearBlockerGame)
		{
			for (int i = 0; i < level.blockers.Length; i++)
			{
				// Blockers with a zero or negative target get no slot.
				if (level.blockers[i] <= 0) continue;

                missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
                missionIcons[index].spriteName = MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i);
				missionTexts[index].text = level.blockers[i].ToString();
				missionTexts[index].Commit();

				index++;
			}
		}

		if (level.isClearCageGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.55f;
            missionIcons[index].spriteName = "wire_cage";
			missionTexts[index].text = level.CageCount.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearSnowGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
            missionIcons[index].spriteName = "obstacle_snow_01";
			missionTexts[index].text = level.SnowCount.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearIcingGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
            missionIcons[index].spriteName = "icon_goal_gum";
			missionTexts[index].text = level.IcingCount.ToString();
			missionTexts[index].Commit();
			index++;
		}
		if (level.isClearTimeBombGame)
		{
            missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
            missionIcons[index].spriteName = "icon_goal_tb";
			missionTexts[index].text = level.TimeBombCount.ToString();
			missionTexts[index].Commit();
			index++;
		}
		if (level.isClearMysteryGame)
		{
			missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
            missionIcons[index].spriteName = "icon_goal_mhat";
			missionTexts[index].text = level.MysteryCount.ToString();
			missionTexts[index].Commit();
			index++;
		}
		#endregion

		#region | object seek goals (jewels) |
		if (level.isGetTypesGame)
		{
			for (int i = 0; i < level.numToGet.Length; i++)
			{
				if (level.numToGet[i] <= 0) continue;

                missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
                missionIcons[index].spriteName = MissionHelper.GetJewelSpriteName(i);
				missionTexts[index].text = level.numToGet[i].ToString();
				missionTexts[index].Commit();
				index++;
			}
		}
		#endregion

		#region | object seek goals (treasures) |
		if (level.isTreasureGame)
		{
			for (int i = 0; i < level.treasures.Length; i++)
			{
				if (level.treasures[i] <= 0) continue;

                missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
				missionIcons[index].spriteName = MissionHelper.GetTreasureSpriteName((TREASURE_TYPE)i);
				missionTexts[index].text = level.treasures[i].ToString();
				missionTexts[index].Commit();
				index++;
			}
		}
		#endregion

		#region | object seek goals (special jewels) |
		if (level.isSpecialJewelGame)
		{
			for (int i = 0; i < level.specialJewels.Length; i++)
			{
				// Zero counts are skipped here too, so only special jewels the level asks for take
				// up a slot.
				if (level.specialJewels[i] <= 0) continue;

				// The rainbow icon uses a smaller scale than other special jewels.
				if (i == (int)SJ_COMBINE_TYPE.R)
				{
					missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
				}
				else
				{
					missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
				}
				missionIcons[index].spriteName = MissionHelper.GetSpecialJewelSpriteName((SJ_COMBINE_TYPE)i);
				missionTexts[index].text = level.specialJewels[i].ToString();
				missionTexts[index].Commit();
				index++;
			}
		}
		#endregion

		#region | Create and Destroy Game |
		if (level.isPenguinGame)
		{
			missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
			missionIcons[index].spriteName = "icon_goal_marsh";
			missionTexts[index].text = level.numberOfPenguin.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isYetiGame)
		{
			missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.7f;
			missionIcons[index].spriteName = "mission_yeti";
			missionTexts[index].text = level.yetiHealth.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearCakeGame)
		{
			missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
			missionIcons[index].spriteName = "icon_goal_icecreamcake";
			missionTexts[index].text = level.CakeCount.ToString();
			missionTexts[index].Commit();
			index++;
		}

		if (level.isClearChameleonGame)
		{
			missionIcons[index].gameObject.transform.localScale = Vector3.one * 0.85f;
			missionIcons[index].spriteName = "icon_goal_ch";
			missionTexts[index].text = level.numberOfChameleon.ToString();
			missionTexts[index].Commit();
			index++;
		}
		#endregion

		#region | Object Layout |
		// Spreads the filled slots 2.4 units apart, centered on x = 0. For example, index 3 gives
		// x = -2.4, 0 and 2.4, and index 1 gives a single slot at 0.
		Vector3 startPos = new Vector3((-1.2f) * (index-1), 0, 0);
		for (int i = 0; i < missions.Length; i++)
		{
			if (i < index)
			{
				missions[i].transform.localPosition = startPos;
				missions[i].SetActive(true);

				startPos.x += 2.4f;
			}
			else
			{
				missions[i].SetActive(false);
			}
		}
		#endregion

	}


	#region | Booster |
	/// <summary>
	/// Puts every booster slot into the locked state. Slots stay that way until ArrangeBoosterItem
	/// unlocks the ones the level allows.
	/// </summary>
	void ResetBoosterItem()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].SetUI(false);
			items[i].UpdateBooster(false);

			items[i].name = "item_lock";
		}
	}

	/// <summary>
	/// Fills the slots from the front with the boosters unlocked at this level, newest first, and
	/// locks the rest. For example, level 21 gives rainbow in slot 0, extra move in slot 1 and a
	/// locked slot 2; level 23 or later puts the bomb lollipop first. Reaching a level also marks
	/// its booster unlocked and saves the game data if the flag was not set yet.
	/// </summary>
	public void ArrangeBoosterItem(int levelNum)
	{
		int count = 0;
		// Bomb Pop
		if (levelNum > 22)
		{
			items[count].name = "item_bomb_lollipop";
			items[count].type = BOOST_ITEM_TYPE.BOMB_LOLLIPOP;
			count++;

			if (DataContainer<Data.Root>.Data.gameData.record.BombLollipopUnlocked == false)
			{
				DataContainer<Data.Root>.Data.gameData.record.BombLollipopUnlocked = true;
				DataContainer<Data.Root>.Data.gameData.SaveContext();
			}
		}

		// Rainbow
		if (levelNum > 19)
		{
			items[count].name = "item_rainbow";
			items[count].type = BOOST_ITEM_TYPE.RAINBOW;
			count++;

			if (DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked == false)
			{
				DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked = true;
				DataContainer<Data.Root>.Data.gameData.SaveContext();
			}
		}

		// Extra Move
		if (levelNum > 9)
		{
			items[count].name = "item_extra_move";
			items[count].type = BOOST_ITEM_TYPE.EXTRA_MOVE;
			count++;

			if (DataContainer<Data.Root>.Data.gameData.record.ExtraMoveUnlocked == false)
			{
				DataContainer<Data.Root>.Data.gameData.record.ExtraMoveUnlocked = true;
				DataContainer<Data.Root>.Data.gameData.SaveContext();
			}
		}

		// Total UI show reset
		for (int i = 0, len=items.Length; i < len; ++i)
		{
			items[i].SetUI(false);

			if (i < count)
			{
				// The unlocked slots are also passed true for UpdateBooster, and the rest are
				// passed false and named item_lock again.
				items[i].UpdateBooster(true);
			}
			else
			{
				items[i].UpdateBooster(false);
				items[i].name = "item_lock";
			}
		}
	}
	#endregion


	#region | Tutorial |
	/// <summary>
	/// Plays a one-time booster introduction on levels 10, 20 or 23 if that booster is not yet
	/// unlocked. It sets the flag, grants 4 units, saves both stores, and slides in a notice while
	/// the scene is locked. Once the slide finishes, it unlocks the scene, shows the mask and hand,
	/// and arranges boosters. Other levels arrange boosters right away.
	/// </summary>
	void ShowTutorial(int stage)
	{
		itemMask.SetActive(false);
		hand.SetActive(false);

		bool showTutorial = false;
		if (
			DataContainer<Data.Root>.Data.gameData.record.ExtraMoveUnlocked == false && 
			stage == 10
			)
		{
			showTutorial = true;
			DataContainer<Data.Root>.Data.gameData.record.ExtraMoveUnlocked = true;
			Wallet.Gain("extra_move", 4, "tutorial");
			msg.text = "Do you need more number of moves?\nTouch here to get 5 more chances!";
		}
		else if (
			DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked == false && 
			stage == 20
			)
		{
			showTutorial = true;
			DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked = true;
			Wallet.Gain("rainbow", 4, "tutorial");
			msg.text = "Is it difficult for you?\nTouch here to get Rainbow Lollipop";
		}
		else if (
			DataContainer<Data.Root>.Data.gameData.record.BombLollipopUnlocked == false && 
			stage == 23
			)
		{
			showTutorial = true;
			DataContainer<Data.Root>.Data.gameData.record.BombLollipopUnlocked = true;
			Wallet.Gain("bomb_lollipop", 4, "tutorial");
			msg.text = "Is it difficult for you?\nTouch here to get a Bomb Lollipop";
		}

		if (showTutorial)
		{
			// Saves the unlock flag and the granted units before the animation, so they are kept
			// even if the popup is left before it finishes.
			DataContainer<Data.Root>.Data.gameData.SaveContext();
			Wallet.Save();

			#region | move notice |
			msg.Commit();
			locked = true;
			Scene.Lock();

			tutorialRoot.SetActive(true);
			tutorial.transform.localPosition = new Vector3(-20f, 5, -10f);
			Vector3 end = new Vector3(0, 5, -10f);

			// The notice starts 20 units to the left, waits 0.5 s, then moves to x = 0 over 0.5 s.
			// The completion callback restores input and starts the hand bobbing by 0.2 up and
			// back every 0.3 s with no end.
			Sequence sequence = new Sequence(new SequenceParms().OnComplete(() =>
			{
				Scene.Unlock();
				locked = false;
				itemMask.SetActive(true);
				hand.SetActive(true);
				HOTween.To(hand.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 0.2f, 0), true).Loops(-1, LoopType.Yoyo));
				ArrangeBoosterItem(stage);
			}));
			// The 0.5 s insert time is the delay before the slide starts.
			sequence.Insert(0.5f, HOTween.To(tutorial.transform, 0.5f, new TweenParms().Prop("localPosition", end)));
			sequence.Play();
			#endregion
		}
		else
		{
			ArrangeBoosterItem(stage);
		}
	}

	/// <summary>
	/// Ends the tutorial hint: it stops the endless hand tween, hides the mask and hand, moves the
	/// play button, and selects slot 0. On the tutorial levels 10, 20 and 23, ArrangeBoosterItem
	/// puts the booster just introduced in slot 0.
	/// </summary>
	void OnClickMask(tk2dUIItem item)
	{
		HOTween.Kill(hand.transform);
		hand.SetActive(false);
		itemMask.SetActive(false);
		playButton.transform.localPosition = new Vector3(0f, -5.75f, -15f);
		items[0].OnClickButton(item);
	}
	#endregion

}
