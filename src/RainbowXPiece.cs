/*
 * A special piece whose power hits its own board and the boards along each of the four diagonals,
 * shows an X-shaped crash effect, plays a sound and reports the X combination to the game manager.
 * Destroying it can also wear down a shaded cell for bonus score.
 */
using UnityEngine;

public class RainbowXPiece : PieceDefinition
{
	public float			effectTime = 0.15f;
	public float			startDelay = 0.15f;
	public float			sequenceDelay = 0.05f;

	//  overridden function
	protected override void OnPieceCreate ( GamePiece gp )
	{
		if( JMFUtils.GM.State == JMF_GAMESTATE.PLAY )
			BMSoundHelper.Play( "tm", false, 1.0f );
	}

	protected override int	OnPieceDestroy( GamePiece gp, bool isByMatch )
	{
		int	destroyScore = this.destroyScore;
		
		// Any non-negative durability is worn down; a value of 0 still qualifies, so it drops to
		// -1 and still earns the shaded bonus.
		if( gp.Owner.ShadedDurability >= 0 )
		{
			gp.Owner.ShadedDurability--;
			destroyScore += GM.shadedScore;
		}
		
		return	destroyScore;
	}
	
	//  overridden function
	public override float ShowDestroyEffect ( GamePiece gp, PieceDefinition hitPD )
	{
		return effectTime;
	}
	
	public override void PerformPower ( GamePiece gp )
	{
		PerformXPower( gp );
	}
	
	//  X power
	private void PerformXPower ( GamePiece gp )
	{
		//  destroy neighbour
		{
			gp.Owner.Hit( startDelay );
			
			//  gen BlockCrash
			{
				var	blockCrash = BMPool.GetItem< BlockCrash >( "BlockCrash" );
				blockCrash.ShowEffectRainbowX ( gp.Owner.Position );
			}

			// The argument 2 is the reach passed for each diagonal, giving up to four separate
			// lists of boards.
			var	upRight = gp.Owner.GetBoardsInDirection( JMF_DIRECTION.UPRIGHT, 2 );
			var	upLeft = gp.Owner.GetBoardsInDirection( JMF_DIRECTION.UPLEFT, 2 );
			var	downLeft = gp.Owner.GetBoardsInDirection( JMF_DIRECTION.DOWNLEFT, 2 );
			var	downRight = gp.Owner.GetBoardsInDirection( JMF_DIRECTION.DOWNRIGHT, 2 );
			
			// A sequence delay of 0 makes every diagonal board get hit at startDelay, the same
			// moment as the centre, instead of rippling outward.
			DestroyBySequencial( upRight, startDelay, 0.0f, false, 0 );
			DestroyBySequencial( upLeft, startDelay, 0.0f, false, 0 );
			DestroyBySequencial( downLeft, startDelay, 0.0f, false, 0 );
			DestroyBySequencial( downRight, startDelay, 0.0f, false, 0 );
		}
		
		GM.CollectSpecialJewel( gp.Owner, gp.PD, SJ_COMBINE_TYPE.X );
		
		BMSoundHelper.Play( "line", false, 1.0f );
	}
	
	private void DestroyBySequencial ( System.Collections.Generic.List< Board > boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount )
	{
		for( int i=0; i<boards.Count; i++ )
		{
			if( i < ignoreCount )
				continue;
				
			// Hit time grows linearly with the index; for example, start 0.15 and step 0.05 give
			// 0.15, 0.20 and 0.25. Indices below ignoreCount are skipped but still count toward
			// the step.
			boards[ i ].Hit( _startDelay + _sequenceDelay * i );
		}
	}
}
