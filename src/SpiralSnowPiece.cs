/*
 * A spiral-snow blocker that decides through CanSpawn whether a new one may appear, pacing spawns
 * by player moves and by per-level limits. Relay events drive the cycle: game start resets the
 * state, each move advances the interval counter, and each board settle refills the per-cycle
 * allowance and restarts the interval if a spawn happened. The subscriptions are active only while
 * the component is enabled.
 */
using UnityEngine;

public class SpiralSnowPiece : BlockerPiece
{
	public override BLOCKER_TYPE	Type { get { return BLOCKER_TYPE.SPIRALSNOW; } }
	
	public	override int			AfterPieceIndex { get { return -1; } }

		
	bool	spawned;
	
	//  cycle interval
	int		interval;
	int		spawnableCount;

	void OnEnable()
	{
		JMFRelay.OnGameReady += OnGameReady;
		JMFRelay.OnPlayerMove += OnPlayerMove;
		JMFRelay.OnBoardStable += OnBoardStable;
	}

	void OnDisable()
	{
		JMFRelay.OnGameReady -= OnGameReady;
		JMFRelay.OnPlayerMove -= OnPlayerMove;
		JMFRelay.OnBoardStable -= OnBoardStable;
	}

	void OnGameReady()
	{
		spawned = false;
		interval = 0;
		
		var	blockerInfo = GM.CurrentLevel.blockerInfos[ (int)Type ];
		
		// A spawnCount of 0 or less is raised to 1, so each cycle allows at least one spawn.
		spawnableCount = Mathf.Max( 1, blockerInfo.spawnCount );
	}
	
	void OnPlayerMove()
	{
		//  上限保護
		if( SpiralSnow.TotalCount < JMFUtils.GM.CurrentLevel.blockerInfos[ (int)Type ].maxCount )
			interval++;
	}
		
	void OnBoardStable()
	{
		var	blockerInfo = GM.CurrentLevel.blockerInfos[ (int)Type ];
		
		spawnableCount = Mathf.Max( 1, blockerInfo.spawnCount );
		
		// The interval restarts only after a cycle that actually spawned; otherwise counted moves
		// carry over.
		if( spawned )
		{
			interval = 0;
			spawned = false;
		}
	}

	public override float ShowDestroyEffect ( GamePiece gp, PieceDefinition hitPD )
	{
		//  gen BlockCrash
		{
			var	blockCrash = BMPool.GetItem< BlockCrash >( "BlockCrash" );
			blockCrash.ShowEffectSpiralSnow ( gp.Position );
		}
		
		return 0.2f;
	}
	
	public override bool CanSpawn ()
	{
		int	k = (int)Type;
		
		if( !JMFUtils.GM.CurrentLevel.blockerInfos[ k ].enable )
			return	false;
		
		if( interval < JMFUtils.GM.CurrentLevel.blockerInfos[ k ].interval )
			return	false;
		
		// A maxCount of 0 is treated as a cap of 1.
		if( SpiralSnow.TotalCount >= Mathf.Max( 1, JMFUtils.GM.CurrentLevel.blockerInfos[ k ].maxCount ) )
			return	false;
		//  MIN保証
		if( SpiralSnow.TotalCount < Mathf.Max( 1, JMFUtils.GM.CurrentLevel.blockerInfos[ k ].minCount ) )
		{
			spawnableCount--;
			
			spawned = true;
			
			return	true;
		}
		//	ここまで来たらSPAWN可能
		if( spawnableCount > 0 )
		{
			spawnableCount--;
			
			spawned = true;
			
			return	true;
		}
		
		return	false;
	}
}
