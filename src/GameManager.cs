/*
 * Runs a 9 by 9 board each frame: Update lands hits that are due and slides blocks toward their
 * boards, and only once nothing is pending, moving or playing out does it check a pending swap or
 * run Fill, CollectTreasures and Match in that order. The first quiet frame after a change calls
 * OnStable, which ends the level, arms a frog or shuffles. StartGame lays a level out and must
 * come before StartPlay, since Update does nothing outside PLAY or while paused. Touches reach the
 * Track methods and become swipes (swap or combine) or clicks (boosters, items, frog jumps). Most
 * work flows through the shared boards, the queued hits, the clock and busyUntil timing, and
 * hittingPD, which is set around each power so the hits it causes remember their source.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameData;

/// <summary>
/// The board engine, on the play scene's board object beside its piece and panel definitions: lays a
/// level out, turns swipes and touches into moves, matches, hits, drops and spawns pieces, counts the
/// goals and ends the level with its bonus.
/// </summary>
public class GameManager : MonoBehaviour
{
	// Piece and panel kinds that are rules of the engine (the order of definitions on the board object).
	public const int FROG_PIECE = 19;
	/// <summary>
	/// These index PieceDefinitions and PanelDefinitions, which Awake fills in hierarchy order.
	/// </summary>
	const int YETI_PIECE = 20;
	const int CAKE_PIECE = 21;
	const int CREATOR_PANEL = 8;
	const int PORTAL_IN_PANEL = 9;
	const int PORTAL_OUT_PANEL = 10;
	/// <summary>
	/// Boards are kept row by row at y * WIDTH + x, the order the level's panels, pieces and colors
	/// arrays use; AddRuns walks both rows and columns with WIDTH, so the two sizes are equal.
	/// </summary>
	const int WIDTH = 9;
	const int HEIGHT = 9;

	/// <summary>
	/// The definitions asked to claim a run, in turn: five, cross, bomb, lines, then the plain match.
	/// </summary>
	static readonly int[] MATCH_ORDER = { 1, 2, 3, 4, 5, 0 };
	/// <summary>
	/// Indexed by (int)treasure.Type in CollectTreasures and passed to the overlay with the flying
	/// piece.
	/// </summary>
	static readonly string[] TREASURE_NAMES = { "IcePop", "IcecreamCone", "CollectPenguin", "Collect04", "Collect05" };
	/// <summary>
	/// Indexed by (int)blocker.Type in OnPieceDestroyed.
	/// </summary>
	static readonly string[] BLOCKER_NAMES = { "SpiralSnow", "Jollyfish1" };

	/// <summary>
	/// True when a frog has eaten enough to jump on the next touch; false once it has.
	/// </summary>
	public static Action<bool> OnEnableFrogJump;
	/// <summary>
	/// Static, so boosters chosen before a level survive until StartPlay applies and clears them.
	/// </summary>
	static List<BOOST_ITEM_TYPE> equippedItems = new List<BOOST_ITEM_TYPE>();

	/// <summary>
	/// Static state outlives any one manager, so an engine reset drops the frog handler and any
	/// queued boosters.
	/// </summary>
	static GameManager()
	{
		Engine.Resetting += delegate()
		{
			OnEnableFrogJump = null;
			equippedItems.Clear();
		};
	}

	/// <summary>
	/// World spacing of one cell: FindBoard divides by it, MovePieces scales speed by it, and new
	/// or portalled pieces start one size above their board.
	/// </summary>
	public float size = 1f;
	public int shadedScore = 50;
	/// <summary>
	/// Points for each move left, paid out by CoBonus.
	/// </summary>
	public int bonusScore = 500;
	/// <summary>
	/// Cells per second, before scaling by size.
	/// </summary>
	public float moveSpeed = 10f;
	/// <summary>
	/// OnStable arms a frog whose EatingCount has reached this.
	/// </summary>
	public int frogJumpCount = 10;

	/// <summary>
	/// A queued hit: with removed set it only takes that piece off its board if it is still there;
	/// otherwise Board.Hit runs with hitPD restored as hittingPD.
	/// </summary>
	class HitInfo
	{
		public Board board;
		public float time;
		public GamePiece removed;
		public PieceDefinition hitPD;
	}

	/// <summary>
	/// Built once in Awake and reused by every level.
	/// </summary>
	List<Board> boards = new List<Board>();
	/// <summary>
	/// While any hit is queued, Update skips fill and match, and IsPending keeps those boards out
	/// of runs and drops.
	/// </summary>
	List<HitInfo> hits = new List<HitInfo>();
	/// <summary>
	/// The two boards of the swap being checked, so MatchGroup picks one as focus; cleared after
	/// each Match.
	/// </summary>
	List<Board> swapBoards = new List<Board>();
	bool paused;
	/// <summary>
	/// Set false on any change; Update sets it true and calls OnStable once, so OnStable runs once
	/// per settle rather than every quiet frame.
	/// </summary>
	bool settled = true;
	/// <summary>
	/// Set by Shuffle and cleared by UseMove, so a stuck board is shuffled at most once between
	/// player moves.
	/// </summary>
	bool shuffled;
	/// <summary>
	/// Grows only while playing and unpaused, so hit delays and busyUntil freeze during a pause.
	/// </summary>
	float clock;
	/// <summary>
	/// Clock time until which effects are still showing; Update waits for it.
	/// </summary>
	float busyUntil;
	/// <summary>
	/// Count of Match passes that found runs since the last settle; reported and reset by OnStable.
	/// </summary>
	int combo;
	/// <summary>
	/// A swap already made whose runs CheckSwap has not yet looked at.
	/// </summary>
	Board swapFrom;
	Board swapTo;
	/// <summary>
	/// The board pressed and not yet released or swiped from; dragged tells whether the touch left
	/// it.
	/// </summary>
	Board touchBoard;
	bool dragged;
	/// <summary>
	/// Board of a frog armed to jump; while set, swipes are refused and the next click elsewhere
	/// makes the jump.
	/// </summary>
	Board frogBoard;
	/// <summary>
	/// The definition whose power is causing the current hits; AddHit stores it and
	/// ShowDestroyEffect passes it on.
	/// </summary>
	PieceDefinition hittingPD;

	#region Properties

	public Data.Level CurrentLevel { get; private set; }
	public JMF_GAMESTATE State { get; private set; }
	public int MovesLeft { get; private set; }
	public int Score { get; private set; }
	public List<PieceDefinition> PieceDefinitions { get; private set; }
	public List<PanelDefinition> PanelDefinitions { get; private set; }

	public List<Board> Boards
	{ get { return boards; } }

	public float Size
	{ get { return size; } }

	/// <summary>
	/// Null outside the board, which neighbour walks and the 3 by 3 of MYSTIC_POWDER rely on.
	/// </summary>
	public Board this[int x, int y]
	{ get { return x >= 0 && x < WIDTH && y >= 0 && y < HEIGHT ? boards[y * WIDTH + x] : null; } }

	public Board this[Point pt]
	{ get { return this[pt.x, pt.y]; } }

	/// <summary>
	/// Quiet means settled, no queued hits and no swap waiting to be checked.
	/// </summary>
	public bool IsAllBoardStable
	{ get { return settled && hits.Count == 0 && swapFrom == null; } }

	/// <summary>
	/// StartGame stores the level's shaded value minus one, so 0 gives -1 and no shade, and 2 gives
	/// durability 1.
	/// </summary>
	public int ShadedCount
	{ get { return boards.FindAll(delegate(Board bd) { return bd.ShadedDurability >= 0; }).Count; } }

	public int[] BlockerCounts { get; private set; }
	public int[] JewelMatchCounts { get; private set; }
	public int[] TreasureCounts { get; private set; }
	public int[] SpecialMatchCounts { get; private set; }
	public int PenguinMatchCount { get; set; }
	public int YetiHealth { get; private set; }
	public int CakeCount { get; private set; }
	public int ChameleonCount { get; private set; }

	/// <summary>
	/// Climbs to the root and searches it, inactive objects included, on every read; nothing is
	/// cached.
	/// </summary>
	PlayOverlayHandler Overlay
	{
		get
		{
			Transform root = transform;
			while (root.parent != null)
				root = root.parent;
			return root.GetComponentInChildren<PlayOverlayHandler>(true);
		}
	}

	GAME_ITEM Equipment
	{ get { return Overlay.equipment; } }

	#endregion

	#region Unity

	/// <summary>
	/// Registers this manager where other code finds it, then reads the definitions in hierarchy
	/// order, the order the kind constants count in.
	/// </summary>
	void Awake()
	{
		JMFUtils.GM = this;
		PieceDefinitions = new List<PieceDefinition>(GetComponentsInChildren<PieceDefinition>(true));
		PanelDefinitions = new List<PanelDefinition>(GetComponentsInChildren<PanelDefinition>(true));

		for (int y = 0; y < HEIGHT; y++)
		{
			for (int x = 0; x < WIDTH; x++)
				boards.Add(new Board(x, y));
		}
	}

	/// <summary>
	/// Clears the shared reference only if a newer manager has not replaced it.
	/// </summary>
	void OnDestroy()
	{
		if (JMFUtils.GM == this)
			JMFUtils.GM = null;
	}

	/// <summary>
	/// Hits land before blocks move so removals happen first; swaps, drops and matches wait until
	/// hits, movement and effects are all done.
	/// </summary>
	void Update()
	{
		if (paused || State != JMF_GAMESTATE.PLAY)
			return;

		clock += Time.deltaTime;
		LandHits();
		bool moving = MovePieces(Time.deltaTime);
		if (hits.Count > 0 || moving || clock < busyUntil)
			return;

		// A waiting swap is checked before anything else; Fill, CollectTreasures and Match
		// short-circuit, so treasures go only when nothing dropped and matches only on a full
		// board.
		if (swapFrom != null)
		{
			CheckSwap();
		}
		else if (Fill() || CollectTreasures() || Match())
		{
			settled = false;
		}
		else if (!settled)
		{
			// Reached only after a whole frame found nothing to do, so OnStable sees a final
			// board.
			settled = true;
			OnStable();
		}
	}

	#endregion

	#region Game

	/// <summary>
	/// Lays the level out: panels, ice, pieces. State becomes READY and OnGameReady fires.
	/// </summary>
	public void StartGame(Data.Level level)
	{
		// Stops a CoBonus still running from the previous level.
		StopAllCoroutines();
		CurrentLevel = level;
		State = JMF_GAMESTATE.READY;
		hits.Clear();
		swapBoards.Clear();
		swapFrom = swapTo = touchBoard = frogBoard = null;
		paused = shuffled = false;
		settled = true;
		combo = 0;
		Score = 0;
		MovesLeft = level.allowedMoves;
		PenguinMatchCount = 0;
		ChameleonCount = 0;
		YetiHealth = level.yetiHealth;
		// Reached compares these counts with the level's target arrays, index by index.
		BlockerCounts = new int[(int)BLOCKER_TYPE.MAX_COUNT];
		JewelMatchCounts = new int[6];
		TreasureCounts = new int[5];
		SpecialMatchCounts = new int[14];

		// Every panel is set before any piece, since the piece loop asks PND.IsFillable.
		for (int i = 0; i < boards.Count; i++)
		{
			Board bd = boards[i];
			if (bd.Piece != null)
				BMPool.Abandon(bd.Piece.GO);
			bd.Piece = null;

			int kind = level.panels[i];
			bool isPortal = kind == PORTAL_IN_PANEL || kind == PORTAL_OUT_PANEL;
			// Portal panels keep their durability as given, because Above and Below pair an
			// entrance with the exit of equal durability; other panels get at least 1.
			bd.ResetPanel(PanelDefinitions[kind], isPortal ? level.panelDurability[i] : Mathf.Max(1, level.panelDurability[i]));
			bd.ResetShaded(level.shaded[i] - 1);
		}

		for (int i = 0; i < boards.Count; i++)
		{
			Board bd = boards[i];
			// Negative piece kinds and boards that cannot hold a piece stay empty.
			if (level.pieces[i] < 0 || !bd.PND.IsFillable())
				continue;

			PieceDefinition pd = PieceDefinitions[level.pieces[i]];
			// Uncoloured kinds get -1; a level colour of 0 or more is used as is; -1 picks one by
			// LayoutColor, whose left and lower neighbours were already placed because boards go
			// row by row from (0,0).
			int color = !pd.IsColored ? -1 : level.colors[i] >= 0 ? level.colors[i] : LayoutColor(bd);
			bd.ResetPiece(pd, color);
		}
		// The cake goal counts down from the cakes laid out here.
		CakeCount = boards.FindAll(delegate(Board bd) { return bd.Piece != null && IsKind(bd.Piece, CAKE_PIECE); }).Count;

		if (JMFRelay.OnGameReady != null)
			JMFRelay.OnGameReady();
	}

	/// <summary>
	/// Starts play with the boosters equipped for this level.
	/// </summary>
	public void StartPlay()
	{
		// settled goes false so the first quiet frame calls OnStable, which can shuffle a board
		// that starts with no move.
		State = JMF_GAMESTATE.PLAY;
		settled = false;

		foreach (BOOST_ITEM_TYPE item in equippedItems)
		{
			switch (item)
			{
				// Extra moves add 5; the other two put a booster on a random normal piece.
				case BOOST_ITEM_TYPE.EXTRA_MOVE: MovesLeft += 5; break;
				case BOOST_ITEM_TYPE.BOMB_LOLLIPOP: PutBooster(GetComponent<RainbowBombPiece>()); break;
				case BOOST_ITEM_TYPE.RAINBOW: PutBooster(GetComponent<RainbowXPiece>()); break;
			}
		}
		// Boosters apply to one level only.
		equippedItems.Clear();
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>
	/// Equips a booster for the next level (taken off when the level starts).
	/// </summary>
	public static void EquipItems(BOOST_ITEM_TYPE type, bool equip)
	{
		// Remove first, so each type is queued at most once.
		equippedItems.Remove(type);
		if (equip)
			equippedItems.Add(type);
	}

	/// <summary>
	/// Takes the boosters off; bigger gives a game that ran out of moves 5 more and plays on.
	/// </summary>
	public static void EquipItems(bool humblebee, bool bigger, bool stopTime)
	{
		// Boosters are always taken off; only bigger changes the running game.
		equippedItems.Clear();

		GameManager gm = JMFUtils.GM;
		if (bigger && gm != null && gm.CurrentLevel != null)
		{
			gm.MovesLeft += 5;
			// A lost game is reopened with the 5 moves and will settle again through OnStable.
			if (gm.State == JMF_GAMESTATE.GAMEOVER)
			{
				gm.State = JMF_GAMESTATE.PLAY;
				gm.settled = false;
			}
		}
	}

	void PutBooster(PieceDefinition pd)
	{
		// Only boards holding the first definition qualify; with none, no booster is placed.
		List<Board> normals = boards.FindAll(delegate(Board bd) { return bd.Piece != null && bd.Piece.PD == PieceDefinitions[0]; });
		if (normals.Count > 0)
			normals[UnityEngine.Random.Range(0, normals.Count)].ResetPiece(pd, -1);
	}

	void OnStable()
	{
		// combo is reported once per settle and then reset.
		if (combo > 0 && JMFRelay.OnFinishCombo != null)
			JMFRelay.OnFinishCombo(combo);
		combo = 0;
		if (JMFRelay.OnBoardStable != null)
			JMFRelay.OnBoardStable();

		// Goals are checked before moves, so a level won on its last move is won.
		if (IsGoalMet())
		{
			StartCoroutine(CoBonus());
			return;
		}
		if (MovesLeft <= 0)
		{
			State = JMF_GAMESTATE.GAMEOVER;
			if (JMFRelay.OnGameOver != null)
				JMFRelay.OnGameOver(false, 0, Score);
			return;
		}

		// The first frog, in board order, that has eaten enough.
		Board frog = boards.Find(delegate(Board bd) { return IsFrog(bd) && bd.Piece.GO.GetComponent<Frog>().EatingCount >= frogJumpCount; });
		// An already armed frog is not announced again.
		if (frogBoard == null && frog != null)
		{
			frogBoard = frog;
			if (OnEnableFrogJump != null)
				OnEnableFrogJump(true);
		}

		// Shuffles only if no shuffle happened since the last move.
		if (!shuffled && !HasPossibleMove())
			Shuffle();
	}

	/// <summary>
	/// The moves left become points, then the level is won.
	/// </summary>
	IEnumerator CoBonus()
	{
		// Leaving PLAY makes Update stop, so the board no longer changes while moves turn into
		// points.
		State = JMF_GAMESTATE.BONUS;
		if (JMFRelay.OnStartBonus != null)
			JMFRelay.OnStartBonus();
		yield return new WaitForSeconds(1f);

		while (MovesLeft > 0)
		{
			MovesLeft--;
			Score += bonusScore;

			// The random board only places the coin.
			Board bd = boards[UnityEngine.Random.Range(0, boards.Count)];
			PopCoin coin = BMPool.GetItem<PopCoin>("PopCoin", transform);
			coin.transform.localPosition = bd.LocalPosition + Vector3.back * 5f;
			coin.SetText(bonusScore);
			coin.SetScale(bonusScore);
			coin.Animate();
			yield return new WaitForSeconds(0.2f);
		}

		// Grade is read after every bonus point has been added.
		State = JMF_GAMESTATE.GAMEOVER;
		if (JMFRelay.OnGameOver != null)
			JMFRelay.OnGameOver(true, Grade, Score);
	}

	/// <summary>
	/// Stars earned by the score: one at least for a won level.
	/// </summary>
	int Grade
	{
		get
		{
			// With scoreToReach {1000, 2000, 3000} and Score 2500, grade ends at 2; below 1000 it
			// stays 1, since the level was won.
			int grade = 1;
			for (int i = 0; i < CurrentLevel.scoreToReach.Length; i++)
			{
				if (Score >= CurrentLevel.scoreToReach[i])
					grade = i + 1;
			}
			return grade;
		}
	}

	/// <summary>
	/// Every goal of the level is met; a level without goals needs the first star's score.
	/// </summary>
	bool IsGoalMet()
	{
		// Only the goals the level turns on count, and all of them must be met.
		Data.Level lv = CurrentLevel;
		int goals = 0;
		int met = 0;
		Goal(lv.isClearShadedGame, ShadedCount <= 0, ref goals, ref met);
		Goal(lv.isClearChocolateGame, SnowmanPanel.TotalCount <= 0, ref goals, ref met);
		Goal(lv.isClearBlockerGame, Reached(BlockerCounts, lv.blockers), ref goals, ref met);
		Goal(lv.isClearCageGame, CagePanel.TotalCount <= 0, ref goals, ref met);
		Goal(lv.isClearSnowGame, SnowPanel.GetTotalDurability() <= 0, ref goals, ref met);
		Goal(lv.isClearIcingGame, ColorIcingPanel.TotalCount <= 0, ref goals, ref met);
		Goal(lv.isClearTimeBombGame, TimeBomb.TotalCount <= 0, ref goals, ref met);
		Goal(lv.isClearMysteryGame, Mystery.TotalCount <= 0, ref goals, ref met);
		Goal(lv.isGetTypesGame, Reached(JewelMatchCounts, lv.numToGet), ref goals, ref met);
		Goal(lv.isTreasureGame, Reached(TreasureCounts, lv.treasures), ref goals, ref met);
		Goal(lv.isSpecialJewelGame, Reached(SpecialMatchCounts, lv.specialJewels), ref goals, ref met);
		Goal(lv.isPenguinGame, PenguinMatchCount >= lv.numberOfPenguin, ref goals, ref met);
		Goal(lv.isYetiGame, YetiHealth <= 0, ref goals, ref met);
		Goal(lv.isClearCakeGame, CakeCount <= 0, ref goals, ref met);
		Goal(lv.isClearChameleonGame, ChameleonCount >= lv.numberOfChameleon, ref goals, ref met);

		// With two goals, one met, this is false; with none, Score 1200 against a first star of
		// 1000 is true.
		return goals > 0 ? met == goals : Score >= lv.scoreToReach[0];
	}

	static void Goal(bool isGoal, bool isMet, ref int goals, ref int met)
	{
		if (!isGoal)
			return;
		goals++;
		if (isMet)
			met++;
	}

	/// <summary>
	/// Walks the shorter array; with counts {3, 0} and targets {2, 1} the second index fails, so
	/// false.
	/// </summary>
	static bool Reached(int[] counts, int[] targets)
	{
		for (int i = 0; i < targets.Length && i < counts.Length; i++)
		{
			if (counts[i] < targets[i])
				return false;
		}
		return true;
	}

	#endregion

	#region Input

	internal void TrackDown(Board bd)
	{
		touchBoard = bd;
		dragged = false;
	}

	/// <summary>
	/// Leaving the pressed board means release is not a click.
	/// </summary>
	internal void TrackExit(Board bd)
	{
		if (touchBoard == bd)
			dragged = true;
	}

	/// <summary>
	/// Entering another board ends the press and tries a swipe from the pressed one, so one press
	/// makes one swipe at most.
	/// </summary>
	internal void TrackEnter(Board bd)
	{
		if (touchBoard == null || bd == touchBoard)
			return;

		Board from = touchBoard;
		touchBoard = null;
		Swipe(from, bd);
	}

	/// <summary>
	/// A release that never left its board is a click.
	/// </summary>
	internal void TrackUp()
	{
		if (touchBoard != null && !dragged)
			Click(touchBoard);
		touchBoard = null;
	}

	/// <summary>
	/// Drops a colour switch the player has begun.
	/// </summary>
	public void RemoveColorSwitcher()
	{
		touchBoard = null;
	}

	/// <summary>
	/// The board under a panel object.
	/// </summary>
	internal Board FindBoard(Vector3 localPosition)
	{
		// Board (0,0) sits at -4 * size, so adding 4 centres the grid: x = 2 * size gives column
		// 6; off the board gives null.
		return this[Mathf.RoundToInt(localPosition.x / size) + 4, Mathf.RoundToInt(localPosition.y / size) + 4];
	}

	bool CanPlay
	{ get { return State == JMF_GAMESTATE.PLAY && !paused && IsAllBoardStable; } }

	void Swipe(Board from, Board to)
	{
		// Only orthogonal neighbours, Manhattan distance 1, and never while a frog is armed.
		if (!CanPlay || frogBoard != null || Mathf.Abs(from.X - to.X) + Mathf.Abs(from.Y - to.Y) != 1)
			return;
		if (!CanSwap(from) || !CanSwap(to))
			return;

		GamePiece gp = from.Piece;
		GamePiece other = to.Piece;
		combo = 0;
		// The change lollipop swaps without looking for runs and uses no move.
		if (Equipment == GAME_ITEM.CHANGE_LOLLIPOP)
		{
			SwapPieces(from, to);
			Overlay.UseChangeLollipop();
		}
		else if (gp.PD.IsCombinable(gp, other))
		{
			// A combination is tried from the swiped piece first, then from the other.
			Combine(from, to, gp, other);
		}
		else if (other.PD.IsCombinable(other, gp))
		{
			Combine(to, from, other, gp);
		}
		else
		{
			// The pieces trade boards at once and their blocks slide there; Update checks for runs
			// once they arrive.
			SwapPieces(from, to);
			swapFrom = from;
			swapTo = to;
		}
		settled = false;
	}

	/// <summary>
	/// hittingPD is set while the power runs so every hit it queues remembers it; its returned
	/// length extends busyUntil.
	/// </summary>
	void Combine(Board from, Board to, GamePiece gp, GamePiece other)
	{
		hittingPD = gp.PD;
		busyUntil = Mathf.Max(busyUntil, clock + gp.PD.PerformCombinationPower(from, to, gp, other));
		hittingPD = null;
		UseMove();
	}

	/// <summary>
	/// A swap that makes a run costs a move; one that makes none goes back.
	/// </summary>
	void CheckSwap()
	{
		Board from = swapFrom;
		Board to = swapTo;
		swapFrom = swapTo = null;

		// The board held no run when it settled, so any run now comes from the swap.
		if (FindRuns().Count == 0)
		{
			// No run: the pieces go back and no move is used.
			SwapPieces(from, to);
			return;
		}

		// Lets MatchGroup make a swapped board the focus of its run.
		swapBoards.Add(to);
		swapBoards.Add(from);
		Match();
		UseMove();
	}

	/// <summary>
	/// A move is counted after its own runs are taken, so chameleons change colour after them.
	/// </summary>
	void UseMove()
	{
		// Counted after the swap's own runs are taken; a move clears shuffled so a later stuck
		// board can be shuffled.
		MovesLeft--;
		shuffled = false;
		if (JMFRelay.OnPlayerMove != null)
			JMFRelay.OnPlayerMove();
	}

	void Click(Board bd)
	{
		if (!CanPlay)
			return;
		settled = false;

		// An armed frog takes the click: elsewhere it jumps, on itself nothing happens.
		if (frogBoard != null)
		{
			if (bd != frogBoard)
				FrogJump(bd);
			return;
		}

		GAME_ITEM item = Equipment;
		// The 3 by 3 around the touch, clipped to the board, goes to the overlay.
		if (item == GAME_ITEM.MYSTIC_POWDER)
		{
			List<Point> points = new List<Point>();
			for (int y = bd.Y - 1; y <= bd.Y + 1; y++)
			{
				for (int x = bd.X - 1; x <= bd.X + 1; x++)
				{
					if (this[x, y] != null)
						points.Add(new Point(x, y));
				}
			}
			BMPool.GetItem<BlockCrash>("BlockCrash").ShowEffectShovel(bd.Position);
			Overlay.UseMysticPowder(points);
			return;
		}

		// With no item equipped, touching a booster sets it off; the click is reported either way.
		if (bd.Piece != null)
		{
			// The boosters go off when touched.
			if (item == GAME_ITEM.NONE && (bd.Piece.PD is RainbowBombPiece || bd.Piece.PD is RainbowXPiece))
				IncreaseScore(bd.Hit(), bd.PT, -1);
			if (JMFRelay.OnClickPiece != null)
				JMFRelay.OnClickPiece(bd.PT);
		}
		if (JMFRelay.OnClickPanel != null)
			JMFRelay.OnClickPanel(bd.PT);
	}

	void FrogJump(Board target)
	{
		Board from = frogBoard;
		frogBoard = null;

		// Only a fillable target is hit; the frog moves only if the hit left it empty, and the
		// jump is spent in every case.
		if (target.PND.IsFillable())
		{
			IncreaseScore(target.Hit(), target.PT, target.ColorIndex);
			if (target.Piece == null)
			{
				GamePiece frog = from.Piece;
				from.Piece = null;
				target.Piece = frog;
				frog.Owner = target;
				// After a jump it starts eating again from 0.
				frog.GO.GetComponent<Frog>().EatingCount = 0;
			}
		}

		if (OnEnableFrogJump != null)
			OnEnableFrogJump(false);
	}

	#endregion

	#region Hits

	/// <summary>
	/// delay is counted from now; remove captures the piece present now, so a different piece
	/// arriving later is not taken.
	/// </summary>
	internal void AddHit(Board bd, float delay, bool remove)
	{
		HitInfo hit = new HitInfo();
		hit.board = bd;
		hit.time = clock + delay;
		hit.removed = remove ? bd.Piece : null;
		hit.hitPD = hittingPD;
		hits.Add(hit);
		settled = false;
	}

	/// <summary>
	/// i-- after RemoveAt keeps the walk in step; hits queued during this loop land in the same
	/// pass if they are due.
	/// </summary>
	void LandHits()
	{
		for (int i = 0; i < hits.Count; i++)
		{
			HitInfo hit = hits[i];
			if (hit.time > clock)
				continue;

			hits.RemoveAt(i--);
			if (hit.removed != null)
			{
				// A removal whose piece has already gone or been replaced does nothing.
				if (hit.board.Piece == hit.removed)
				{
					BMPool.Abandon(hit.removed.GO);
					hit.board.Piece = null;
				}
				continue;
			}

			// The colour is read before Hit, which may take the piece off.
			int color = hit.board.ColorIndex;
			hittingPD = hit.hitPD;
			IncreaseScore(hit.board.Hit(), hit.board.PT, color);
			hittingPD = null;
		}
	}

	bool IsPending(Board bd)
	{
		return hits.Exists(delegate(HitInfo hit) { return hit.board == bd; });
	}

	/// <summary>
	/// An index past the list means no such kind.
	/// </summary>
	bool IsKind(GamePiece gp, int index)
	{
		return index < PieceDefinitions.Count && gp.PD == PieceDefinitions[index];
	}

	bool IsPanel(Board bd, int index)
	{
		return index < PanelDefinitions.Count && bd.PND == PanelDefinitions[index];
	}

	public bool IsFrog(Board bd)
	{
		return bd.Piece != null && IsKind(bd.Piece, FROG_PIECE);
	}

	/// <summary>
	/// Whether a hit destroys the piece of bd: frogs and treasures take none, the yeti loses health.
	/// </summary>
	internal bool TakesHit(Board bd)
	{
		// Expects bd to hold a piece.
		GamePiece gp = bd.Piece;
		if (IsFrog(bd) || gp.PD is TreasurePiece)
			return false;

		// Each hit costs the yeti one health and only the last destroys it: from 3 the third hit
		// returns true.
		if (IsKind(gp, YETI_PIECE))
		{
			YetiHealth--;
			if (JMFRelay.OnChangeYetiHealth != null)
				JMFRelay.OnChangeYetiHealth(YetiHealth);
			return YetiHealth <= 0;
		}
		return true;
	}

	/// <summary>
	/// Yeti and cake show their own effect for a fixed 0.2 seconds; other kinds say how long theirs
	/// lasts.
	/// </summary>
	internal void ShowDestroyEffect(GamePiece gp)
	{
		float time = 0.2f;
		if (IsKind(gp, YETI_PIECE))
			BMPool.GetItem<BlockCrash>("BlockCrash").ShowEffectCloud(gp.Position);
		else if (IsKind(gp, CAKE_PIECE))
			BMPool.GetItem<BlockCrash>("BlockCrash").ShowEffectIcecreamCake(gp.Position);
		else
			time = gp.PD.ShowDestroyEffect(gp, hittingPD);

		busyUntil = Mathf.Max(busyUntil, clock + time);
	}

	/// <summary>
	/// The previous definition is restored, so a power set off inside another hands control back to
	/// it.
	/// </summary>
	internal void PerformPower(GamePiece gp)
	{
		PieceDefinition prev = hittingPD;
		hittingPD = gp.PD;
		gp.PD.PerformPower(gp);
		hittingPD = prev;
	}

	/// <summary>
	/// Counts the goals of a destroyed piece, colours the pies beside it and returns its block to the
	/// pool; a broken blocker becomes its after piece.
	/// </summary>
	internal void OnPieceDestroyed(GamePiece gp)
	{
		Board bd = gp.Owner;
		int color = gp.ColorIndex;
		if (color >= 0)
		{
			// Colours index JewelMatchCounts, so they range from 0 to 5.
			JewelMatchCounts[color]++;
			if (CurrentLevel.isGetTypesGame && CurrentLevel.numToGet[color] > 0 && JMFRelay.OnCollectJewel != null)
				JMFRelay.OnCollectJewel(color, CurrentLevel.numToGet[color] - JewelMatchCounts[color]);

			// Checks the first four JMF_DIRECTION values around the board.
			for (int i = 0; i < 4; i++)
			{
				Board near = bd[(JMF_DIRECTION)i];
				ColorPie pie = near != null && near.PanelGO != null ? near.PanelGO.GetComponent<ColorPie>() : null;
				if (pie == null)
					continue;

				pie.SetColor(color);
				// A pie that is done turns into the first panel kind with durability 0.
				if (pie.IsCollectColor())
					near.ResetPanel(PanelDefinitions[0], 0);
			}
		}

		BlockerPiece blocker = gp.PD as BlockerPiece;
		// A blocker with no after piece is fully broken and counts toward its goal; one with an
		// after piece is replaced below.
		if (blocker != null && blocker.AfterPieceIndex == -1)
		{
			int type = (int)blocker.Type;
			BlockerCounts[type]++;
			int remain = CurrentLevel.blockers[type] - BlockerCounts[type];
			// remain is taken now and shown when the flying copy arrives.
			AnimateGainMissionItem(Copy(gp), BLOCKER_NAMES[type], delegate()
			{
				if (JMFRelay.OnCollectBlockerForDisplay != null)
					JMFRelay.OnCollectBlockerForDisplay(blocker.Type, remain);
			});
		}

		if (gp.PD is ChameleonPiece)
		{
			ChameleonCount++;
			if (JMFRelay.OnChangeRemainChameleon != null)
				JMFRelay.OnChangeRemainChameleon(CurrentLevel.numberOfChameleon - ChameleonCount);
		}

		if (IsKind(gp, CAKE_PIECE))
		{
			int remain = --CakeCount;
			AnimateGainMissionItem(Copy(gp), "Cake", delegate()
			{
				if (JMFRelay.OnChangeRemainCake != null)
					JMFRelay.OnChangeRemainCake(remain);
			});
		}

		// The block is returned before ResetPiece puts the after piece on the same board.
		BMPool.Abandon(gp.GO);
		if (blocker != null && blocker.AfterPieceIndex != -1)
			bd.ResetPiece(PieceDefinitions[blocker.AfterPieceIndex], -1);
	}

	#endregion

	#region Goals

	/// <summary>
	/// Nothing for zero or less; a colour outside 0 to 5, such as -1, shows as 6.
	/// </summary>
	public void IncreaseScore(int score, Point pt, int colorIndex)
	{
		if (score <= 0)
			return;

		Score += score;
		BlockPoint point = BMPool.GetItem<BlockPoint>("BlockPoint", transform);
		point.transform.localPosition = this[pt].LocalPosition + Vector3.back * 5f;
		point.ShowPoint(colorIndex >= 0 && colorIndex < 6 ? colorIndex : 6, score);
	}

	/// <summary>
	/// bd and pd do not affect the count; only the combine type does.
	/// </summary>
	public void CollectSpecialJewel(Board bd, PieceDefinition pd, SJ_COMBINE_TYPE type)
	{
		int i = (int)type;
		SpecialMatchCounts[i]++;
		if (CurrentLevel.specialJewels[i] > 0 && JMFRelay.OnCollectSpecialJewel != null)
			JMFRelay.OnCollectSpecialJewel(type, CurrentLevel.specialJewels[i] - SpecialMatchCounts[i]);
	}

	public void AnimateGainPenguin(GamePiece gp, int remain)
	{
		AnimateGainMissionItem(Copy(gp), "Penguin", delegate()
		{
			if (JMFRelay.OnChangeRemainPenguinForDisplay != null)
				JMFRelay.OnChangeRemainPenguinForDisplay(remain);
		});
	}

	/// <summary>
	/// Flies go to its goal icon on the overlay, which returns it to the pool; onComplete runs when it
	/// arrives.
	/// </summary>
	public void AnimateGainMissionItem(GameObject go, string name, Action onComplete)
	{
		Overlay.AnimateGainMissionItem(new object[] { go, name }, onComplete);
	}

	/// <summary>
	/// A pooled copy by the same name placed where the piece is, so the flight starts there while
	/// the piece itself is returned.
	/// </summary>
	GameObject Copy(GamePiece gp)
	{
		GameObject go = BMPool.GetItem(gp.GO.name, transform);
		go.transform.position = gp.GO.transform.position;
		return go;
	}

	/// <summary>
	/// A treasure is taken once Below finds no board under it; its own block flies, not a copy.
	/// </summary>
	bool CollectTreasures()
	{
		bool collected = false;
		foreach (Board bd in boards)
		{
			TreasurePiece treasure = bd.Piece != null ? bd.Piece.PD as TreasurePiece : null;
			if (treasure == null || Below(bd) != null)
				continue;

			GamePiece gp = bd.Piece;
			bd.Piece = null;
			int type = (int)treasure.Type;
			TreasureCounts[type]++;
			int remain = CurrentLevel.treasures[type] - TreasureCounts[type];

			ShowDestroyEffect(gp);
			IncreaseScore(gp.PD.PieceDestroyed(gp, false), bd.PT, -1);
			AnimateGainMissionItem(gp.GO, TREASURE_NAMES[type], delegate()
			{
				if (JMFRelay.OnCollectTreasureForDisplay != null)
					JMFRelay.OnCollectTreasureForDisplay(treasure.Type, remain);
			});
			collected = true;
		}
		return collected;
	}

	#endregion

	#region Matching

	/// <summary>
	/// Queued hits keep a board out of runs until they land.
	/// </summary>
	bool IsMatchable(Board bd)
	{
		return bd != null && bd.Piece != null && bd.Piece.IsMatchable() && !IsPending(bd);
	}

	/// <summary>
	/// Runs of three or more of one colour, rows first.
	/// </summary>
	List<List<Board>> FindRuns()
	{
		// Each line is scanned as a row and as a column, so a cross shape gives two runs.
		List<List<Board>> runs = new List<List<Board>>();
		for (int line = 0; line < HEIGHT; line++)
		{
			AddRuns(runs, line, true);
			AddRuns(runs, line, false);
		}
		return runs;
	}

	void AddRuns(List<List<Board>> runs, int line, bool isRow)
	{
		List<Board> run = new List<Board>();
		// i == WIDTH yields null, which ends the last run: A A A B gives A A A at B, while A A at
		// the line's end is dropped.
		for (int i = 0; i <= WIDTH; i++)
		{
			Board bd = i < WIDTH ? (isRow ? this[i, line] : this[line, i]) : null;
			if (IsMatchable(bd) && run.Count > 0 && run[0].ColorIndex == bd.ColorIndex)
			{
				run.Add(bd);
				continue;
			}

			if (run.Count >= 3)
				runs.Add(run);
			run = new List<Board>();
			if (IsMatchable(bd))
				run.Add(bd);
		}
	}

	bool Match()
	{
		List<List<Board>> runs = FindRuns();
		if (runs.Count == 0)
			return false;

		// combo counts passes that matched, not runs.
		combo++;
		// Runs sharing a board join one group, transitively: a row and a column meeting at a
		// corner go through MatchGroup together.
		while (runs.Count > 0)
		{
			// Runs that share a board go together.
			List<List<Board>> group = new List<List<Board>>();
			group.Add(runs[0]);
			runs.RemoveAt(0);
			for (int i = 0; i < group.Count; i++)
			{
				for (int j = runs.Count - 1; j >= 0; j--)
				{
					if (runs[j].Exists(group[i].Contains))
					{
						group.Add(runs[j]);
						runs.RemoveAt(j);
					}
				}
			}
			MatchGroup(group);
		}
		// The swapped boards steer only the first Match after a swap.
		swapBoards.Clear();
		return true;
	}

	/// <summary>
	/// Each run goes to the definitions' Match with its focus board (the swapped one, else the one in
	/// most runs) and the rest of its row run and column run; the linked boards are hit, then the
	/// obstacles beside the group.
	/// </summary>
	void MatchGroup(List<List<Board>> group)
	{
		// Each board once, even where runs cross.
		List<Board> matched = new List<Board>();
		foreach (List<Board> run in group)
		{
			foreach (Board bd in run)
			{
				if (!matched.Contains(bd))
					matched.Add(bd);
			}
		}

		// A run stays open while none of its boards is done, so each pass claims at least one run.
		List<Board> done = new List<Board>();
		while (true)
		{
			List<List<Board>> open = group.FindAll(delegate(List<Board> run) { return !run.Exists(done.Contains); });
			if (open.Count == 0)
				break;

			// Picks the board in most open runs, and a swapped board gets 10 extra, so it wins;
			// the centre of a T sits in 2 runs and wins otherwise.
			Board focus = null;
			int most = 0;
			foreach (Board bd in matched)
			{
				int count = open.FindAll(delegate(List<Board> run) { return run.Contains(bd); }).Count;
				if (count > 0 && swapBoards.Contains(bd))
					count += 10;
				if (count > most)
				{
					most = count;
					focus = bd;
				}
			}

			List<Board> linkX = Link(open, focus, true);
			List<Board> linkY = Link(open, focus, false);
			Point pt = focus.PT;
			int color = focus.ColorIndex;
			int score = 0;
			// The first definition whose Match returns true claims the run, may move focus and
			// gives the score.
			foreach (int i in MATCH_ORDER)
			{
				if (i < PieceDefinitions.Count && PieceDefinitions[i].Match(ref focus, linkX, linkY, out score))
					break;
			}

			// The position and colour were taken before Match could change focus.
			done.Add(focus);
			// Each linked board is hit once, and its score joins the claim's.
			foreach (Board bd in linkX.Concat(linkY))
			{
				if (!done.Contains(bd))
				{
					done.Add(bd);
					score += bd.Hit();
				}
			}
			IncreaseScore(score, pt, color);
		}

		// Boards matched but not claimed are hit alone.
		foreach (Board bd in matched)
		{
			if (!done.Contains(bd))
				IncreaseScore(bd.Hit(), bd.PT, bd.ColorIndex);
		}

		// Splash-hittable neighbours of the group are hit once each, whichever matched board they
		// touch.
		List<Board> splashed = new List<Board>();
		foreach (Board bd in matched)
		{
			for (int i = 0; i < 4; i++)
			{
				Board near = bd[(JMF_DIRECTION)i];
				if (near == null || matched.Contains(near) || splashed.Contains(near) || !IsSplashHit(near))
					continue;

				splashed.Add(near);
				IncreaseScore(near.Hit(), near.PT, -1);
			}
		}
	}

	static List<Board> Link(List<List<Board>> runs, Board focus, bool isRow)
	{
		// A run's direction comes from its first two boards; runs hold at least three, so both
		// exist.
		List<Board> run = runs.Find(delegate(List<Board> r) { return r.Contains(focus) && (r[0].Y == r[1].Y) == isRow; });
		List<Board> link = run != null ? new List<Board>(run) : new List<Board>();
		link.Remove(focus);
		return link;
	}

	bool IsSplashHit(Board bd)
	{
		if (bd.PND.IsSplashHittable())
			return true;

		GamePiece gp = bd.Piece;
		return gp != null && (gp.PD is BlockerPiece || IsKind(gp, YETI_PIECE) || IsKind(gp, CAKE_PIECE));
	}

	/// <summary>
	/// Needs two like neighbours in a line: one left and one right counts, as do two below.
	/// </summary>
	bool HasRunAt(Board bd)
	{
		return Count(bd, JMF_DIRECTION.LEFT) + Count(bd, JMF_DIRECTION.RIGHT) >= 2
			|| Count(bd, JMF_DIRECTION.UP) + Count(bd, JMF_DIRECTION.DOWN) >= 2;
	}

	int Count(Board bd, JMF_DIRECTION dir)
	{
		int count = 0;
		// Stops at the edge, where null is not matchable, or at another colour.
		for (Board near = bd[dir]; IsMatchable(near) && near.ColorIndex == bd.ColorIndex; near = near[dir])
			count++;
		return count;
	}

	bool CanSwap(Board bd)
	{
		return bd.Piece != null && bd.PND.IsSwappable();
	}

	/// <summary>
	/// Both boards must hold pieces, since each Owner is updated.
	/// </summary>
	void SwapPieces(Board a, Board b)
	{
		GamePiece gp = a.Piece;
		a.Piece = b.Piece;
		b.Piece = gp;
		a.Piece.Owner = a;
		b.Piece.Owner = b;
	}

	/// <summary>
	/// Only right and up neighbours, so each pair is tried once; a booster anywhere is a move.
	/// </summary>
	bool HasPossibleMove()
	{
		foreach (Board bd in boards)
		{
			if (!CanSwap(bd))
				continue;
			if (bd.Piece.PD is RainbowBombPiece || bd.Piece.PD is RainbowXPiece)
				return true;

			foreach (JMF_DIRECTION dir in new JMF_DIRECTION[] { JMF_DIRECTION.RIGHT, JMF_DIRECTION.UP })
			{
				Board near = bd[dir];
				if (near == null || !CanSwap(near))
					continue;
				if (bd.Piece.PD.IsCombinable(bd.Piece, near.Piece) || near.Piece.PD.IsCombinable(near.Piece, bd.Piece))
					return true;

				// A trial swap moves only piece references, not blocks, and is undone right away.
				SwapPieces(bd, near);
				bool found = HasRunAt(bd) || HasRunAt(near);
				SwapPieces(bd, near);
				if (found)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Deals the movable coloured pieces out again, each where it makes no run, until no run stands
	/// and a move exists.
	/// </summary>
	void Shuffle()
	{
		shuffled = true;
		// Pieces on locked panels and unmatchable pieces stay where they are.
		List<Board> list = boards.FindAll(delegate(Board bd) { return CanSwap(bd) && bd.Piece.IsMatchable(); });
		List<GamePiece> pieces = list.ConvertAll(delegate(Board bd) { return bd.Piece; });
		// Up to 20 deals; if none works, the last deal stays.
		for (int tries = 0; tries < 20; tries++)
		{
			List<GamePiece> left = new List<GamePiece>(pieces);
			foreach (Board bd in list)
				bd.Piece = null;
			foreach (Board bd in list)
			{
				// Prefers pieces not matching the two boards left of or below, which are already
				// dealt since the list runs row by row from the bottom.
				List<GamePiece> fit = left.FindAll(delegate(GamePiece gp) { return !Same(bd, JMF_DIRECTION.LEFT, gp.ColorIndex) && !Same(bd, JMF_DIRECTION.DOWN, gp.ColorIndex); });
				// With no fitting piece, any piece left is taken.
				GamePiece piece = (fit.Count > 0 ? fit : left)[UnityEngine.Random.Range(0, fit.Count > 0 ? fit.Count : left.Count)];
				left.Remove(piece);
				bd.Piece = piece;
				piece.Owner = bd;
			}
			if (FindRuns().Count == 0 && HasPossibleMove())
				break;
		}

		// The board settles again, and shuffled keeps OnStable from shuffling twice.
		settled = false;
		if (JMFRelay.OnShuffle != null)
			JMFRelay.OnShuffle();
	}

	#endregion

	#region Falling

	/// <summary>
	/// Moves each block toward its board; true while any is on its way.
	/// </summary>
	bool MovePieces(float deltaTime)
	{
		bool moving = false;
		// moveSpeed 10, size 1 and a 0.02 second frame move a block 0.2 units.
		float step = moveSpeed * size * deltaTime;
		foreach (Board bd in boards)
		{
			if (bd.Piece == null)
				continue;

			Transform t = bd.Piece.GO.transform;
			Vector3 way = bd.LocalPosition - t.localPosition;
			if (way == Vector3.zero)
				continue;

			// A block within one step snaps onto its board, so it stops exactly.
			t.localPosition = way.magnitude <= step ? bd.LocalPosition : t.localPosition + way.normalized * step;
			moving = true;
		}
		return moving;
	}

	bool CanFill(Board bd)
	{
		return bd.Piece == null && bd.PND.IsFillable() && !IsPending(bd);
	}

	/// <summary>
	/// A piece on a panel that cannot swap stays where it is.
	/// </summary>
	bool CanMove(Board bd)
	{
		return bd != null && CanSwap(bd) && !IsPending(bd);
	}

	/// <summary>
	/// The board a piece falls into bd from: through a portal, else the next cell up past the empty
	/// ones (none under a portal entrance); top tells that bd is at the top of its column.
	/// </summary>
	Board Above(Board bd, out bool top)
	{
		top = false;
		// An exit is fed by the entrance with equal PanelDurability.
		if (IsPanel(bd, PORTAL_OUT_PANEL))
			return boards.Find(delegate(Board b) { return IsPanel(b, PORTAL_IN_PANEL) && b.PanelDurability == bd.PanelDurability; });

		Board up = this[bd.X, bd.Y + 1];
		while (up != null && up.PND is EmptyPanel)
			up = this[bd.X, up.Y + 1];
		top = up == null;
		// A cell under an entrance gets nothing from above, since the entrance drops into its
		// exit.
		return up != null && IsPanel(up, PORTAL_IN_PANEL) ? null : up;
	}

	Board Below(Board bd)
	{
		if (IsPanel(bd, PORTAL_IN_PANEL))
			return boards.Find(delegate(Board b) { return IsPanel(b, PORTAL_OUT_PANEL) && b.PanelDurability == bd.PanelDurability; });

		// Empty cells are skipped; null means bd is at the bottom of its column.
		Board down = this[bd.X, bd.Y - 1];
		while (down != null && down.PND is EmptyPanel)
			down = this[bd.X, down.Y - 1];
		return down;
	}

	bool IsSpawner(Board bd, bool top)
	{
		// Creator panels spawn, and so do column tops unless they are portal exits.
		return IsPanel(bd, CREATOR_PANEL) || (top && !IsPanel(bd, PORTAL_OUT_PANEL));
	}

	/// <summary>
	/// Whether a piece may still come down into bd.
	/// </summary>
	bool IsFed(Board bd)
	{
		bool top;
		// Walks up the chain: a spawner feeds it; a non-fillable cell stops it; a piece feeds it
		// only if it can move.
		Board up = Above(bd, out top);
		if (IsSpawner(bd, top))
			return true;
		if (up == null || !up.PND.IsFillable())
			return false;
		if (up.Piece != null || IsPending(up))
			return up.PND.IsSwappable();
		return IsFed(up);
	}

	/// <summary>
	/// Drops pieces into the empty cells, from above or sideways where nothing can come from above, and
	/// spawns new ones at the top. True when anything moved.
	/// </summary>
	bool Fill()
	{
		bool changed = false;
		bool moved = true;
		// Each drop frees the board above for the next pass, so one call settles whole columns
		// while blocks slide over later frames.
		while (moved)
		{
			moved = false;
			foreach (Board bd in boards)
			{
				if (!CanFill(bd))
					continue;

				bool top;
				Board up = Above(bd, out top);
				if (CanMove(up))
				{
					MovePiece(up, bd);
					moved = true;
				}
				else if (IsSpawner(bd, top))
				{
					Spawn(bd);
					moved = true;
				}
			}

			// Sideways drops come only after a pass with no vertical move, and only into cells
			// nothing can reach from above.
			if (moved)
			{
				changed = true;
				continue;
			}

			foreach (Board bd in boards)
			{
				if (!CanFill(bd) || IsFed(bd))
					continue;

				// Up-left is preferred when both are movable.
				Board side = CanMove(bd[JMF_DIRECTION.UPLEFT]) ? bd[JMF_DIRECTION.UPLEFT] : bd[JMF_DIRECTION.UPRIGHT];
				if (CanMove(side))
				{
					MovePiece(side, bd);
					moved = changed = true;
				}
			}
		}
		return changed;
	}

	void MovePiece(Board from, Board to)
	{
		to.Piece = from.Piece;
		to.Piece.Owner = to;
		from.Piece = null;
		// A piece leaving an entrance starts one cell above the exit rather than crossing the
		// board.
		if (IsPanel(from, PORTAL_IN_PANEL))
			to.Piece.GO.transform.localPosition = to.LocalPosition + Vector3.up * size;
	}

	/// <summary>
	/// A new piece at bd: a blocker, treasure or penguin whose turn it is, else a normal piece.
	/// </summary>
	void Spawn(Board bd)
	{
		// The first definition, in list order, that may spawn now wins.
		PieceDefinition pd = null;
		foreach (PieceDefinition each in PieceDefinitions)
		{
			PenguinPiece penguin = each as PenguinPiece;
			if (((each is BlockerPiece || each is TreasurePiece) && each.CanSpawn()) || (penguin != null && penguin.IsChanceOfSpawn()))
			{
				pd = each;
				break;
			}
		}
		// Otherwise the first definition chooses what spawns at this point.
		if (pd == null)
			pd = PieceDefinitions[0].GetSpawnableDefinition(bd.PT);

		GamePiece gp = bd.ResetPiece(pd, pd.IsColored ? RandomColor() : -1);
		// Starts one cell above so it falls in.
		gp.GO.transform.localPosition = bd.LocalPosition + Vector3.up * size;

		Creator creator = bd.PanelGO != null ? bd.PanelGO.GetComponent<Creator>() : null;
		if (creator != null)
			creator.Spin();
	}

	/// <summary>
	/// A colour drawn by the level's easyProbability weights among its colours (evenly without weights).
	/// </summary>
	int RandomColor()
	{
		// At most 6 colours; 0 or less means all 6.
		int colors = CurrentLevel.numOfColors > 0 ? Mathf.Min(CurrentLevel.numOfColors, 6) : 6;
		int[] weights = CurrentLevel.easyProbability;
		int total = 0;
		for (int i = 0; weights != null && i < weights.Length && i < colors; i++)
			total += weights[i];
		// No positive weight means an even draw.
		if (total <= 0)
			return UnityEngine.Random.Range(0, colors);

		// With weights {1, 3}, total 4 and r = 2: 2 - 1 = 1, then 1 - 3 = -2, so colour 1.
		int r = UnityEngine.Random.Range(0, total);
		for (int i = 0; ; i++)
		{
			r -= weights[i];
			if (r < 0)
				return i;
		}
	}

	/// <summary>
	/// A random colour that makes no run with the two cells left of or below bd.
	/// </summary>
	int LayoutColor(Board bd)
	{
		// Up to 20 draws; after that the colour may still make a run.
		int color = RandomColor();
		for (int tries = 0; tries < 20 && (Same(bd, JMF_DIRECTION.LEFT, color) || Same(bd, JMF_DIRECTION.DOWN, color)); tries++)
			color = RandomColor();
		return color;
	}

	static bool Same(Board bd, JMF_DIRECTION dir, int color)
	{
		Board a = bd[dir];
		Board b = a != null ? a[dir] : null;
		// True only when both cells exist and hold this colour.
		return b != null && a.ColorIndex == color && b.ColorIndex == color;
	}

	#endregion
}
