/*
 * Defines an X-shaped special jewel. Match accepts a cross of a horizontal and a vertical run and
 * turns the pivot board into this piece, while pooled copies of the linked jewels fly into it.
 * Fired alone, the piece hits every board along the four diagonals. Combined with a line, bomb or
 * another X piece, a coroutine removes both pieces and hits the row, the column and the diagonals
 * through the 'to' board. Hits are scheduled by DestroyBySequencial, which delays each board by
 * its index in the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class XPiece : PieceDefinition
{
	public float effectTime = 0.15f;
	public float startDelay = 0.15f;
	public float sequenceDelay = 0.05f;

	protected override void OnPieceCreate(GamePiece gp)
	{
		// play sound
		BMSoundHelper.Play("4m");
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		// ShadedDurability of zero or more marks a shaded board. Each destroy lowers it by one and
		// adds the shaded bonus, so a durability of 0 still pays the bonus once and then becomes
		// -1.
		int _score = destroyScore;

		// if shaded jewel
		if (gp.Owner.ShadedDurability >= 0)
		{
			--gp.Owner.ShadedDurability;
			_score += GM.shadedScore;
		}

		return _score;
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// Each run needs two or three boards. For example, runs of 3 and 2 pass, while 4 and 2, or
		// 1 and 3, fail.
		if (linkX.Count < 2 || linkY.Count < 2)
		{
			score = 0;
			return false;
		}

		if (linkX.Count >= 4 || linkY.Count >= 4)
		{
			score = 0;
			return false;
		}

		// _y is the row of the horizontal run and _x the column of the vertical run, so (_x, _y)
		// is where the runs cross.
		int _y = linkX[0].Y;
		int _x = linkY[0].X;

		// exist only left or right
		bool _isLeft = false;
		bool _isRight = false;
		// The horizontal run must reach both sides of _x; failing that, the vertical run must
		// reach both sides of _y. A shape with the crossing at a corner fails both tests and is
		// rejected.
		for (int i = 0, max = linkX.Count; i < max; ++i)
		{
			if (linkX[i].X < _x)
				_isLeft = true;
			if (linkX[i].X > _x)
				_isRight = true;
		}

		if (!_isLeft || !_isRight)
		{
			_isLeft = false;
			_isRight = false;
			for (int i = 0, max = linkY.Count; i < max; ++i)
			{
				if (linkY[i].Y < _y)
					_isLeft = true;
				if (linkY[i].Y > _y)
					_isRight = true;
			}
		}

		if (!_isLeft || !_isRight)
		{
			score = 0;
			return false;
		}

		// The frog among the links gains the size of both runs as eaten count.
		SwapFrogPiece(ref bd, linkX, linkY);

		Board _frogBoard = FindFrogBoard(bd, linkX, linkY);
		if (_frogBoard != null)
		{
			Frog _frog = _frogBoard.Piece.GO.GetComponent<Frog>();
			_frog.EatingCount += linkX.Count;
			_frog.EatingCount += linkY.Count;
		}

		SwapMysteryPiece(ref bd, linkX, linkY);

        // The board and its color are captured so the Hit callback can turn that board into this
        // piece in the same color.
        Board _bd = bd;
        int colorIndex = bd.ColorIndex;

		score = createScore;

		ShowCreateEffect(_bd, linkX, linkY);

		// The final score is createScore plus whatever the pivot's Hit returns.
		score = score + bd.Hit(true, true, delegate() {
			_bd.ResetPiece(this, colorIndex);
			AnimationNormalToSpecial(_bd);
		});

		return true;
	}

	/// <summary>
	/// Pulses the new piece to 1.5x and back, 0.2s each way.
	/// </summary>
	void AnimationNormalToSpecial(Board bd)
	{
		Vector3 originalScale = bd.Piece.GO.transform.localScale;
		
		Sequence _seq = DOTween.Sequence();
		
		_seq.Append(bd.Piece.GO.transform.DOScale(originalScale * 1.5f, 0.2f).SetEase(Ease.Linear));
		
		_seq.Append(bd.Piece.GO.transform.DOScale(originalScale, 0.2f).SetEase(Ease.Linear));
		
		_seq.Play();
	}

	void ShowCreateEffect(Board bd, List<Board> linkX, List<Board> linkY)
	{
		// Each copy is a pooled object named after its source piece and parented under GM. The
		// pivot copy grows to 1.5x over 0.15s and shrinks back at 0.3s. Link copies also move onto
		// the pivot between 0.3s and 0.5s, and every copy returns to the pool when its sequence
		// ends.
		Vector3 originalScale = bd.Piece.GO.transform.localScale;
		
		Vector3 originalPosition = bd.Piece.GO.transform.position;
		
		GameObject effectObj = BMPool.GetItem(bd.Piece.GO.name);
		
		effectObj.transform.parent = GM.gameObject.transform;
		
		effectObj.transform.position = originalPosition;
		
		Sequence _seq = DOTween.Sequence();
		
		_seq.Insert(0f, effectObj.transform.DOScale(originalScale * 1.5f, 0.15f).SetEase(Ease.Linear));
		
		_seq.Insert(0.3f, effectObj.transform.DOScale(originalScale, 0.05f).SetEase(Ease.Linear));
		
		_seq.OnComplete(() =>
		                {
			BMPool.Abandon(effectObj);
		});
		
		foreach(Board item in linkX)
		{
			if(IsMergeEffect(item))
				continue;
			
			GameObject linkObj = BMPool.GetItem(item.Piece.GO.name);
			
			// Pooled chameleon copies are recolored to match their source piece.
			if(item.Piece.PD is ChameleonPiece)
			{
				Chameleon cham = linkObj.GetComponent<Chameleon>();
				
				cham.ChangeColor(item.Piece.ColorIndex);
			}
			
			linkObj.transform.parent = GM.gameObject.transform;
			
			linkObj.transform.position = item.Piece.GO.transform.position;
			
			_seq = DOTween.Sequence();
			
			_seq.Insert(0f, linkObj.transform.DOScale(originalScale * 1.5f, 0.15f).SetEase(Ease.Linear));
			
			_seq.Insert(0.3f, linkObj.transform.DOMove(originalPosition, 0.2f).SetEase(Ease.Linear));
			
			_seq.Insert(0.3f, linkObj.transform.DOScale(originalScale, 0.05f).SetEase(Ease.Linear));
			
			_seq.OnComplete(() =>
			                {
				BMPool.Abandon(linkObj);
			});
		}
		
		foreach(Board item in linkY)
		{
			if(IsMergeEffect(item))
				continue;
			
			GameObject linkObj = BMPool.GetItem(item.Piece.GO.name);
			
			if(item.Piece.PD is ChameleonPiece)
			{
				Chameleon cham = linkObj.GetComponent<Chameleon>();
				
				cham.ChangeColor(item.Piece.ColorIndex);
			}
			
			linkObj.transform.parent = GM.gameObject.transform;
			
			linkObj.transform.position = item.Piece.GO.transform.position;
			
			_seq = DOTween.Sequence();
			
			_seq.Insert(0f, linkObj.transform.DOScale(originalScale * 1.5f, 0.15f).SetEase(Ease.Linear));
			
			_seq.Insert(0.3f, linkObj.transform.DOMove(originalPosition, 0.2f).SetEase(Ease.Linear));
			
			_seq.Insert(0.3f, linkObj.transform.DOScale(originalScale, 0.05f).SetEase(Ease.Linear));
			
			_seq.OnComplete(() =>
			                {
				BMPool.Abandon(linkObj);
			});
		}
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	public override void PerformPower(GamePiece gp)
	{
		// play sound
		BMSoundHelper.Play("line");

		// power effect
		PerformXPower(gp.Owner, true);

		GM.CollectSpecialJewel(gp.Owner, gp.PD, SJ_COMBINE_TYPE.X);
	}

	// combinable piece?
	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		if (other.PD is HorizontalPiece) return true;
		if (other.PD is VerticalPiece) return true;
		if (other.PD is BombPiece) return true;
		if (other.PD is XPiece) return true;

		return false;
	}

	// combined power effect
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		// Every partner type starts the same coroutine and collects X for this piece. It then
		// collects the partner's own type and LX, BX or XX for the pair. Any other partner still
		// returns startDelay.
		if (other.PD is HorizontalPiece || other.PD is VerticalPiece)
		{
			StartCoroutine(CoPerformLineXPower(from, to, gp, other));
			
			GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.X);
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.L);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.LX);
		}
		else if (other.PD is BombPiece)
		{
			StartCoroutine(CoPerformLineXPower(from, to, gp, other));
			
			GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.X);
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.B);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.BX);
		}
		else if (other.PD is XPiece)
		{
			StartCoroutine(CoPerformLineXPower(from, to, gp, other));
			
			GM.CollectSpecialJewel(from, gp.PD, SJ_COMBINE_TYPE.X);
			GM.CollectSpecialJewel(to, other.PD, SJ_COMBINE_TYPE.X);
			GM.CollectSpecialJewel(to, gp.PD, SJ_COMBINE_TYPE.XX);
		}
		
		return startDelay;
	}

	// co routine
	IEnumerator CoPerformLineXPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		// Both pieces are removed with startDelay and the blast is scheduled at once, but the
		// score is added only after that delay, with the shaded check on 'to' alone.
		int score = gp.PD.destroyScore + other.PD.destroyScore;

		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);

		PerformLineXPower(to);

		yield return new WaitForSeconds(startDelay);

		// if shaded jewel
		if (to.ShadedDurability >= 0)
		{
			--to.ShadedDurability;
			score += GM.shadedScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);
	}

	// x 블럭 파워
	void PerformXPower(Board bd, bool showEffect)
	{
		if (showEffect)
		{
			BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectX(bd.Position, bd.ColorIndex);
		}

		List<Board> ur = bd.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT, -1);
		List<Board> ul = bd.GetBoardsInDirection(JMF_DIRECTION.UPLEFT, -1);
		List<Board> dl = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT, -1);
		List<Board> dr = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT, -1);
		
		// Diagonal boards use a sequence delay of 0, so all of them are hit together at
		// startDelay.
		DestroyBySequencial(ur, startDelay, 0f, false, 0);
		DestroyBySequencial(ul, startDelay, 0f, false, 0);
		DestroyBySequencial(dl, startDelay, 0f, false, 0);
		DestroyBySequencial(dr, startDelay, 0f, false, 0);
	}

	// 가로 라인 블럭 파워
	void PerformHorizontalPower(Board bd)
	{
		List<Board> left = bd.GetBoardsInDirection(JMF_DIRECTION.LEFT, -1);
		List<Board> right = bd.GetBoardsInDirection(JMF_DIRECTION.RIGHT, -1);

		// With the defaults 0.15 and 0.05, the board at index 2 is hit at 0.15 + 0.05 × 2 = 0.25s.
		DestroyBySequencial(left, startDelay, sequenceDelay, true, 0);
		DestroyBySequencial(right, startDelay, sequenceDelay, true, 0);
	}
	
	// 세로 라인 블럭 파워
	void PerformVerticalPower(Board bd)
	{
		List<Board> up = bd.GetBoardsInDirection(JMF_DIRECTION.UP, -1);
		List<Board> down = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN, -1);

		DestroyBySequencial(up, startDelay, sequenceDelay, true, 0);
		DestroyBySequencial(down, startDelay, sequenceDelay, true, 0);
	}

	// 가로 + 세로 + x모양으로 제거
	void PerformLineXPower(Board bd)
	{
		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.ShowEffectCrossLineX(bd.Position, bd.ColorIndex);
		PerformXPower(bd, false);
		PerformHorizontalPower(bd);
		PerformVerticalPower(bd);

		BMSoundHelper.Play("line");
	}

	void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			// Boards skipped by ignoreCount still push back later delays, since the delay uses i.
			if (i < ignoreCount) continue;
			boards[i].Hit(_startDelay + _sequenceDelay * i);
		}
	}
}
