/*
 * Shows a short ribbon popup that either lists a level's goals or plays a completion effect, then
 * slides in, holds, slides out and closes itself. OnEnterPopup picks the panel from the RibbonInfo
 * type. For goals, ArrangeMission fills the cached icon and text slots and lays them out;
 * otherwise CoCompleteEffect reveals the particles one by one. Either way, a DOTween sequence
 * keyed by this object's instance id runs the motion, and OnClick uses that id to jump the
 * sequence to its end.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

using PriveLio.Diagnostics;

using GameData;

using Data;

public class RibbonPopupHandler : MonoBehaviour, IHandlerBase, IPopupWnd
{
	public Transform		contents;

	public GameObject		mission;
	public GameObject[]		missions;

	public GameObject[]		particles;

	public GameObject		complete;

	tk2dSprite[]			missionIcons;
	tk2dTextMesh[]			missionTexts;

	void Awake()
	{
		Director.InspectPublicField( this );
		// Starts the contents at y = 15 so the entry tween slides them down from there to y = 0.
		contents.localPosition = 15f * Vector3.up;
		
		var cnt = missions.Length;
		missionIcons = new tk2dSprite[cnt];
		missionTexts = new tk2dTextMesh[cnt];
		
		// Each mission slot must have children named Icon and Text; their sprite and text mesh are
		// cached here for ArrangeMission.
		for( int i = 0; i < cnt; ++i )
		{
			missionIcons[ i ] = missions[ i ].transform.Find( "Icon" ).GetComponent<tk2dSprite>();
			missionTexts[ i ] = missions[ i ].transform.Find( "Text" ).GetComponent<tk2dTextMesh>();
		}
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param )
	{
		Debugger.Assert( param is RibbonInfo,
						 "RibbonPopupHandler.OnEnterPopup : Param is wrong." );
		var info = param as RibbonInfo;

		if( info.type == RibbonType.GetMission )
		{
			mission.SetActive( true );
			complete.SetActive( false );
			ArrangeMission( info.level );
		}
		else
		{
			// The particles are hidden first so that CoCompleteEffect can reveal them one at a
			// time.
			for( int i = 0, cnt = particles.Length; i < cnt; ++i )
			{
				particles[i].SetActive( false );
			}

			mission.SetActive( false );
			complete.SetActive( true );

			StartCoroutine( "CoCompleteEffect" );
		}

		// Timeline: a 0.3 s wait, a 0.3 s slide to y = 0 with the popup sound at 0.3 s, a 1.5 s
		// hold, a 0.3 s slide to y = 18, then the popup closes, about 2.4 s in all. Both target
		// positions are built now from the current x and z.
		var sequence = DOTween.Sequence();
		// The id lets OnClick find and complete this sequence.
		sequence.id = gameObject.GetInstanceID();
		sequence.AppendInterval( 0.3f );
		sequence.Append( DOTween.To( () => contents.localPosition,
									 x => contents.localPosition = x,
									 new Vector3( contents.localPosition.x, 0f, contents.localPosition.z ),
									 0.3f )
					 .SetEase( Ease.OutBack ) );
		sequence.InsertCallback( 0.3f, delegate { BMSoundHelper.Play( "popup" ); } );

		sequence.AppendInterval( 1.5f );
		sequence.Append( DOTween.To( () => contents.localPosition,
									 x => contents.localPosition = x,
									 new Vector3( contents.localPosition.x, 18f, contents.localPosition.z ),
									 0.3f )
					 .SetEase( Ease.InBack ) );
		sequence.OnComplete( delegate { Scene.ClosePopup(); } );
	}

	public void OnLeavePopup()
	{
	}



	IEnumerator CoCompleteEffect()
	{
		// Waits 0.3 s before each particle, so three particles appear at 0.3, 0.6 and 0.9 s, each
		// with a firework sound.
		var cnt = particles.Length;
		for( int i = 0; i < cnt; ++i )
		{
			yield return new WaitForSeconds( 0.3f );
			particles[i].SetActive( true );
			BMSoundHelper.Play( "firework" );
		}
	}

	void ArrangeMission( Level level )
	{
		Debugger.Assert( level != null,
						 "RibbonPopupHandler.ArrangeMission : Level is null." );
		// p is the next free slot. Goals fill slots in the fixed order below, and their total must
		// not exceed missions.Length or the arrays are indexed out of range.
		int p = 0;

		if( level.isClearShadedGame )
		{
			missionIcons[p].scale = 0.55f * Vector3.one;
			missionIcons[p].spriteName = "obstacle_bgice_01";
			missionTexts[p].text = level.ShadeCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearChocolateGame )
		{
			missionIcons[p].scale = 0.7f * Vector3.one;
			missionIcons[p].spriteName = "obstacle_snowman";
			missionTexts[p].text = level.SnowmanCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearBlockerGame )
		{
			// An array goal takes one slot per positive entry, and zero or negative entries are
			// skipped. The index is cast to the matching enum, or passed as it is, to pick the
			// sprite.
			for( int i = 0; i < level.blockers.Length; ++i )
			{
				if( level.blockers[i] <= 0 )
					continue;

				missionIcons[p].scale = 0.7f * Vector3.one;
				missionIcons[p].spriteName = MissionHelper.GetBlockerSpriteName( (BLOCKER_TYPE)i );
				missionTexts[p].text = level.blockers[i].ToString();
				missionTexts[p].Commit();
				++p;

			}
		}

		if( level.isClearCageGame )
		{
			missionIcons[p].scale = 0.55f * Vector3.one;
			missionIcons[p].spriteName = "wire_cage";
			missionTexts[p].text = level.CageCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearSnowGame )
		{
			missionIcons[p].scale = 0.7f * Vector3.one;
			missionIcons[p].spriteName = "obstacle_snow_01";
			missionTexts[p].text = level.SnowCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearIcingGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_gum";
			missionTexts[p].text = level.IcingCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearTimeBombGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_tb";
			missionTexts[p].text = level.TimeBombCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearMysteryGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_mhat";
			missionTexts[p].text = level.MysteryCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isGetTypesGame )
		{
			for( int i = 0; i < level.numToGet.Length; ++i )
			{
				if( level.numToGet[i] <= 0 )
					continue;

				missionIcons[p].scale = 0.7f * Vector3.one;
				missionIcons[p].spriteName = MissionHelper.GetJewelSpriteName( i );
				missionTexts[p].text = level.numToGet[i].ToString();
				missionTexts[p].Commit();
				++p;
			}
		}

		if( level.isTreasureGame )
		{
			for( int i = 0; i < level.treasures.Length; ++i )
			{
				if( level.treasures[i] <= 0 )
					continue;

				missionIcons[p].scale = 0.7f * Vector3.one;
				missionIcons[p].spriteName = MissionHelper.GetTreasureSpriteName( (TREASURE_TYPE)i );
				missionTexts[p].text = level.treasures[i].ToString();
				missionTexts[p].Commit();
				++p;
			}
		}

		if( level.isSpecialJewelGame )
		{
			for( int i = 0; i < level.specialJewels.Length; ++i )
			{
				if( level.specialJewels[i] <= 0 )
					continue;

				// The R combination uses a smaller icon scale than the other special jewel types.
				if( (SJ_COMBINE_TYPE)i == SJ_COMBINE_TYPE.R )
					missionIcons[p].scale = 0.7f * Vector3.one;
				else
					missionIcons[p].scale = 0.85f * Vector3.one;
				missionIcons[p].spriteName = MissionHelper.GetSpecialJewelSpriteName( (SJ_COMBINE_TYPE)i );
				missionTexts[p].text = level.specialJewels[i].ToString();
				missionTexts[p].Commit();
				++p;
			}
		}

		if( level.isPenguinGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_marsh";
			missionTexts[p].text = level.numberOfPenguin.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isYetiGame )
		{
			missionIcons[p].scale = 0.7f * Vector3.one;
			missionIcons[p].spriteName = "mission_yeti";
			missionTexts[p].text = level.yetiHealth.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearCakeGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_icecreamcake";
			missionTexts[p].text = level.CakeCount.ToString();
			missionTexts[p].Commit();
			++p;
		}

		if( level.isClearChameleonGame )
		{
			missionIcons[p].scale = 0.85f * Vector3.one;
			missionIcons[p].spriteName = "icon_goal_ch";
			missionTexts[p].text = level.numberOfChameleon.ToString();
			missionTexts[p].Commit();
			++p;
		}

		// Centres p slots 1.8 apart: for p = 3 they sit at x = -1.8, 0 and 1.8. Slots from index p
		// onward are hidden.
		var off = new Vector3( -0.9f * ( p - 1 ), 0f, 0f );
		for( int i = 0, cnt = missions.Length; i < cnt; ++i )
		{
			if( i < p )
			{
				missions[i].transform.localPosition = off;
				missions[i].SetActive( true );
				off.x += 1.8f;
			}
			else
			{
				missions[i].SetActive( false );
			}
		}
	}

    public void OnClick(tk2dUIItem item)
    {
        // Completing the tagged sequence skips the rest of the slide and hold.
        if (DOTween.IsTweening(this.gameObject.GetInstanceID()) == true)
            DOTween.Complete(this.gameObject.GetInstanceID());

    }

}
