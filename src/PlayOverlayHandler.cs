/*
 * Drives the in-game HUD overlay of a match-three board. It shows the level number and mission,
 * lays out the boost item buttons for the current level, arms an item when its toggle is pressed
 * and applies it when the board reports a panel tap, and plays word effects for combos, shuffles
 * and bonus rounds. OnEnterUIOveray subscribes its handlers to the relay, game manager and wallet
 * events and OnLeaveUIOveray removes them, so the two must be called in pairs. The Equipment
 * property is the shared state: arming, using or cancelling an item all go through it, and its
 * setter keeps the board mask, item label and button depth in step. Item counts live in the
 * wallet, and uses, purchases and wallet changes refresh the buttons through UpdateItems.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Data;
using GameData;
using PriveLio;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class PlayOverlayHandler : MonoBehaviour, IHandlerBase, IUIOverlay
{
	public Camera cam;							/// <summary> 뒤에 배경 카메라 </summary> 
	public Mission mission;						/// <summary> 미션 </summary>
	/// <summary>
	/// Parent under which pooled WordEffect objects are spawned for combo, shuffle and bonus words.
	/// </summary>
	public Transform effects;
	/// <summary>
	/// Its size is rebuilt from the board's occupied extent in UpdateMaskSize, and its position and
	/// size anchor the item label and warning message.
	/// </summary>
	public tk2dUIMask mask;
	/// <summary>
	/// Shown while an item is armed and while the frog jump event reports true; both paths call
	/// ShowBoardMask, so the last caller wins.
	/// </summary>
	public GameObject boardMask;
	public tk2dTextMesh winningConditionLabel;
	public tk2dTextMesh itemText;
	/// <summary>
	/// Fixed set of button slots; ArrangeItemButtons rewrites each slot's itemType per level, so a
	/// slot's index does not identify an item.
	/// </summary>
	public ItemButton[] itemButtons;
	public tk2dTextMesh levelNumber;
	public GameObject warningMessage;
	
	/// <summary>
	/// Local position of boardMask captured in Awake; UpdateMaskPosition offsets from this value so
	/// repeated calls do not accumulate.
	/// </summary>
	private Vector3 orgMaskPos;
	private Vector3 orgWarningMessagePosition;
	#region [ field : Point | public | IsDrag | 드래그 여부 ]
	private List<Point> dragPoints = new List<Point>();
	#endregion
	#region [ field : GAME_ITEM | public | Equipment | 아이템 장착 ]
	/// <summary>
	/// Backing field for Equipment. Writing it directly, as ResetToggleItem does, skips the
	/// setter's label, mask and button-depth updates.
	/// </summary>
	public GAME_ITEM equipment;
	#endregion
	#region [ field : tk2dTextMesh | private | winningConditionGainLabel | 획득시점 연출 라벨 ]
	/// <summary>
	/// Clone of winningConditionLabel created on first use by AnimateGain and reused afterwards.
	/// </summary>
	private tk2dTextMesh winningConditionGainLabel;
	#endregion
	/// <summary>
	/// Parallel to itemButtons by index: entry i is the toggle on button i, filled in Awake.
	/// </summary>
	private tk2dUIToggleButton[] itemToggleButtons;		/// <summary> 아이템 버튼에 연결된 토글들 </summary>
	private bool isDrag;

	/// <summary>
	/// The order in these arrays is the order in which ArrangeItemButtons fills the button slots;
	/// which array is used depends on the level mode.
	/// </summary>
	private readonly GAME_ITEM[] penguinModeItems = new GAME_ITEM[]{ 
		GAME_ITEM.HAMMER,GAME_ITEM.HONEY_BRUSH,GAME_ITEM.HONEY_STICK,GAME_ITEM.CHANGE_LOLLIPOP,GAME_ITEM.MYSTIC_POWDER,
	};			/// <summary> 펭귄맵에서 보여질 아이템들 </summary>
	
	private readonly GAME_ITEM[] shadedModeItems = new GAME_ITEM[]{ 
		GAME_ITEM.HAMMER,GAME_ITEM.HONEY_BRUSH,GAME_ITEM.HONEY_STICK,GAME_ITEM.MAGIC_WAND,GAME_ITEM.CHANGE_LOLLIPOP,
	};			/// <summary> 쉐디드맵에서 보여질 아이템들 </summary>
	
	private readonly GAME_ITEM[] etcModeItems = new GAME_ITEM[]{ 
		GAME_ITEM.HONEY_BRUSH,GAME_ITEM.HONEY_STICK,GAME_ITEM.MAGIC_WAND,GAME_ITEM.CHANGE_LOLLIPOP,GAME_ITEM.MYSTIC_POWDER,
	};			/// <summary> 일반맵에서 보여질 아이템들 </summary>
	
	
	
	/// <summary>
	/// 장착한 장비
	/// </summary>
	private GAME_ITEM Equipment
	{
		get { return equipment; }
		set 
		{ 
			// Assigning the value already held returns here, so re-arming the armed item or
			// clearing twice has no side effects.
			if(equipment == value)
			{
				return;
			}
			equipment = value;
			
			// Any armed item shows the mask; only NONE hides it.
			ShowBoardMask(!(equipment == GAME_ITEM.NONE));
			
			switch(equipment)
			{
				case GAME_ITEM.NONE:
					// Clearing the item pushes every button back to z 0 and switches every toggle
					// off; this relies on itemToggleButtons having the same length as itemButtons.
					for(int i=0,count=itemButtons.Length;i<count;i++)
					{
						Vector3 _localPos = itemButtons[i].transform.localPosition;
						_localPos.z = 0.0f;
						itemButtons[i].transform.localPosition = _localPos;
						itemToggleButtons[i].IsOn = false;
					}
					itemText.text = string.Empty;
					break;
				case GAME_ITEM.HAMMER:
					itemText.text = "Hammer";
					break;
				case GAME_ITEM.HONEY_BRUSH:
					itemText.text = "Honey Brush";
					break;
				case GAME_ITEM.HONEY_STICK:
					itemText.text = "Honey Stick";
					break;
				case GAME_ITEM.MAGIC_WAND:
					itemText.text = "Magic Wand";
					break;
				case GAME_ITEM.CHANGE_LOLLIPOP:
					itemText.text = "Change Lollipop";
					break;
				case GAME_ITEM.MYSTIC_POWDER:
					itemText.text = "Mystic Powder";
					break;
			}
			// Commit rebuilds the text mesh so the label change appears.
			itemText.Commit();
			
			if(equipment != GAME_ITEM.NONE)
			{
				// The armed item's button is moved to z -10 so it sits apart from the others; only
				// the first button with a matching itemType is moved.
				for(int i=0,count=itemButtons.Length;i<count;i++)
				{
					if(itemButtons[i].itemType == equipment)
					{
						// 굳이 하지 않아도 되는 부분이긴한데 일단 해!
						Vector3 _localPos = itemButtons[i].transform.localPosition;
						_localPos.z = -10.0f;
						itemButtons[i].transform.localPosition = _localPos;
						break;
					}
				}
			}
		}
	}
	
	#region [ function : IHandlerBase | InitializeComponent]
	/// <summary>
	/// Runs before the overlay is used; orgMaskPos and itemToggleButtons must be set up here before
	/// any layout or Equipment change reads them.
	/// </summary>
	private void Awake() 
	{
		Director.InspectPublicField(this);
		
		orgMaskPos = boardMask.transform.localPosition;
		
		itemToggleButtons = new tk2dUIToggleButton[itemButtons.Length];
		for(int i=0,count=itemButtons.Length;i<count;i++)
		{
			itemToggleButtons[i] = itemButtons[i].GetComponent<tk2dUIToggleButton>();
		}
	}
	#endregion
	#region [ function : IHandlerBase | DoDataExchange]
	public void DoDataExchange() {}
	#endregion
	#region [ function : IUIOverlay | public | OnEnterUIOveray | 초기에 메세지 연결하는 곳 ]
	/// <summary>
	/// Each call adds one more subscription per event, so a second call without OnLeaveUIOveray in
	/// between would make every handler run twice.
	/// </summary>
	public void OnEnterUIOveray(object param) 
	{
		JMFRelay.OnGameReady 				+= OnGameReady;
		JMFRelay.OnClickPanel 			 	+= OnClickPanel;
		JMFRelay.OnClickPiece 				+= OnClickPiece;
		JMFRelay.OnFinishCombo 				+= OnFinishCombo;
		JMFRelay.OnShuffle 					+= OnShuffle;
		JMFRelay.OnGameOver 				+= OnGameOver;
		JMFRelay.OnStartBonus 				+= OnStartBonus;
		JMFRelay.OnPlayerMove				+= OnPlayerMove;
		GameManager.OnEnableFrogJump		+= OnEnableFrogJump;	// 개구리 점프가 가능한 상황인지 판단
		Wallet.itemChangedCallback			+= OnChangedItem;			// 지갑
	}
	#endregion
	#region [ function : IUIOverlay | public | OnLeaveUIOveray | 끝날때 ]
	/// <summary>
	/// Removes the same handlers added on entry, then clears the armed item and tells the mission
	/// to drop its events.
	/// </summary>
	public void OnLeaveUIOveray() 
	{
		JMFRelay.OnGameReady 				-= OnGameReady;
		JMFRelay.OnClickPanel 			 	-= OnClickPanel;
		JMFRelay.OnClickPiece 				-= OnClickPiece;
		JMFRelay.OnFinishCombo 				-= OnFinishCombo;
		JMFRelay.OnShuffle 					-= OnShuffle;
		JMFRelay.OnGameOver 				-= OnGameOver;
		JMFRelay.OnStartBonus 				-= OnStartBonus;
		JMFRelay.OnPlayerMove				-= OnPlayerMove;
		GameManager.OnEnableFrogJump		-= OnEnableFrogJump;
		Wallet.itemChangedCallback			-= OnChangedItem;
		
		ResetToggleItem();
		
		mission.DeleteEvent();
	}
	
	/// <summary>
	/// Writes the field rather than the property, so the item label and button depths are left as
	/// they are; the toggles and mask are cleared directly instead.
	/// </summary>
	public void ResetToggleItem()
	{
		equipment = GAME_ITEM.NONE;
		for(int i=0,count=itemToggleButtons.Length;i<count;i++)
		{
			itemToggleButtons[i].IsOn = false;
		}
		
		ShowBoardMask(false);
	}
	#endregion
	
	#region [ function : Wallet | 아이템 개수 동기화 ]
	/// <summary>
	/// The changed item and count are ignored; every button refreshes from the wallet.
	/// </summary>
	private void OnChangedItem(InventoryItem item, int count)
	{
		UpdateItems();
	}
	#endregion
	#region [ function : JMFRelay | OnGameReady ]
	/// <summary>
	/// 게임 시작 준비되었음
	/// </summary>
	private void OnGameReady()
	{
		// Level 
		levelNumber.text = string.Format("LEVEL {0}", JMFUtils.GM.CurrentLevel.GlobalIndex);
		// Commit makes the new level text visible; the mission refresh and button layout that
		// follow depend on the level the game manager has just loaded.
		levelNumber.Commit();
		
		// Mission
		mission.UpdateMission();
		
		// 아이템 버튼 정렬
		ArrangeItemButtons();
	}
	#endregion
	#region [ function : JMFRelay | OnClickPanel | 외부에서 패널을 클릭했을 때 ]
	/// <summary>
	/// Called by the relay for every panel tap. Lollipop and mystic powder go through the public
	/// UseChangeLollipop and UseMysticPowder instead, so a tap returns early and leaves them armed;
	/// a tap on an EmptyPanel also returns with the item still armed.
	/// </summary>
	private void OnClickPanel(Point pt)
	{
		if(Equipment == GAME_ITEM.CHANGE_LOLLIPOP)
		{
			return;
		}
		if(Equipment == GAME_ITEM.MYSTIC_POWDER)
		{
			return;
		}
		Board _bd = JMFUtils.GM[pt];
		if(_bd.PND as EmptyPanel != null)
		{
			return;
		}
		// With no item armed, no case matches and the steps below only refresh counts and leave
		// Equipment at NONE.
		switch(Equipment)
		{
			case GAME_ITEM.HAMMER:		UseHammer(pt);			break;
			case GAME_ITEM.HONEY_BRUSH:	UseHoneyBrush(pt, 0.1f);break;
			case GAME_ITEM.HONEY_STICK:	UseHoneyStick(pt, 0.1f);break;
			case GAME_ITEM.MAGIC_WAND: 	UseMagicWand(pt, 0.1f);	break;
		}
		// Counts are refreshed after the wallet use inside the Use method, then the item is
		// disarmed; this runs even when UseMagicWand declined the tap, so a wand tap on a cell
		// without a matchable piece disarms it without consuming it.
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	
	private void UseHammer(Point pt)
	{
		// The item is consumed before the hit and the effect.
		Wallet.Use("hammer");
		
		Board _bd = JMFUtils.GM[pt];
		// Only the tapped board is hit.
		_bd.Hit(1.2f);
		
		// The effect starts at the button object found by name; both ends are moved one unit lower
		// in z.
		Vector3 fromPos = GameObject.Find("item_hammer").transform.position;
		fromPos.z = fromPos.z - 1;
		
		// Turns the board position into this overlay's space by taking off the scene, camera and
		// overlay offsets, so the hammer flies from its button to the tapped cell.
		Vector3 toPos =  JMFUtils.GM[pt].Position - (Scene.CurrentScene().gameObject.transform.position + Scene.SceneCamera.transform.localPosition - transform.position);
		toPos.z = toPos.z - 1;
		
		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.PlayHammer(fromPos, toPos);
	
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "Hammer");
	}
	
	/// <summary>
	/// Hits the tapped row: GetBoardByDirection walks left and then right, each call including the
	/// tapped board itself, and its Contains check keeps that board from being hit twice.
	/// </summary>
	private void UseHoneyBrush(Point pt, float delayTime = 0.1f)
	{
		Wallet.Use("honey_brush");
		
		Board _bd = JMFUtils.GM[pt];
		List<Board> boards = new List<Board>();
		GetBoardByDirection(ref boards, _bd, JMF_DIRECTION.LEFT, 0.8f, 0.0f);
		GetBoardByDirection(ref boards, _bd, JMF_DIRECTION.RIGHT, 0.8f, 0.0f);
		// The leftmost and rightmost collected boards by X bound the line effect. Example: a tap
		// at X 4 with non-empty boards from X 1 to X 7 gives _min X 1, _max X 7 and a length of 6
		// starting at _min.Position. Empty panels are skipped but the walk passes over them, so
		// gaps inside the row do not shorten the span.
		Board _min = _bd;
		Board _max = _bd;
		for(int i=0,count=boards.Count;i<count;i++)
		{
			if(_min.X > boards[i].X)
			{
				_min = boards[i];
			}
			
			if(_max.X < boards[i].X)
			{
				_max = boards[i];
			}
		}

		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.PlayHoneyLine(_min.Position, _max.X - _min.X, true, 0.8f);
		BMSoundHelper.Play("line");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "HoneyBrush");		
	}
	
	/// <summary>
	/// Column counterpart of UseHoneyBrush: walks up and down, bounds by Y, and starts the vertical
	/// line at the board with the largest Y.
	/// </summary>
	private void UseHoneyStick(Point pt, float delayTime = 0.1f)
	{
		Wallet.Use("honey_stick");
		Board _bd = JMFUtils.GM[pt];
		List<Board> boards = new List<Board>();
		GetBoardByDirection(ref boards, _bd, JMF_DIRECTION.UP, 0.8f, 0.0f);
		GetBoardByDirection(ref boards, _bd, JMF_DIRECTION.DOWN, 0.8f, 0.0f);
		Board _min = _bd;
		Board _max = _bd;
		for(int i=0,count=boards.Count;i<count;i++)
		{
			if(_min.Y > boards[i].Y)
			{
				_min = boards[i];
			}
			
			if(_max.Y < boards[i].Y)
			{
				_max = boards[i];
			}
		}
		
		BlockCrash _bc = BMPool.GetItem<BlockCrash>("BlockCrash");
		_bc.PlayHoneyLine(_max.Position, _max.Y - _min.Y, false, 0.8f);
		BMSoundHelper.Play("line");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "HoneyStick");	
	}
	
	/// <summary>
	/// One item is consumed per call regardless of how many points are passed, including an empty
	/// list; each point is hit with Hit's default argument.
	/// </summary>
	public void UseMysticPowder(List<Point> points)
	{
		Wallet.Use("mystic_powder");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "MysticPowder");		
		
		for(int i=0,count=points.Count;i<count;i++)
		{
			JMFUtils.GM[points[i]].Hit();
		}
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	
	/// <summary>
	/// Nothing is consumed unless the tapped cell holds a matchable piece.
	/// </summary>
	private void UseMagicWand(Point pt, float delayTime = 0.1f)
	{
		Board _bd = JMFUtils.GM[pt];
		if(_bd.Piece == null || !_bd.Piece.IsMatchable())
		{
			return;
		}
		
		Wallet.Use("magic_wand");
		
		Vector3 _hitPos = _bd.Position;
		// Every filled board whose matchable piece has the tapped color gets a particle and a hit
		// with the same delay, so all of them go off together; the tapped board is among them.
		int colorIndex = _bd.ColorIndex;
		List<Board> boards = JMFUtils.GM.Boards;
		foreach(Board each in boards)
		{
			if(each.IsFilled == false)
			{
				continue;
			}

			if(each.Piece.IsMatchable() == false)
			{
				continue;
			}

			if(each.Piece.ColorIndex != colorIndex)
			{
				continue;
			}
			
			ParticlePlayer magic = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial", JMFUtils.GM.transform);
			magic.transform.localPosition = each.LocalPosition;
			magic.Play();
			each.Hit(delayTime);
		}
		BMSoundHelper.Play("snow_attack");
		BMSoundHelper.Play("combo1");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "MagicWand");	
	}
	
	/// <summary>
	/// Only consumes the item, plays the sound and disarms; the board change itself is not made
	/// here.
	/// </summary>
	public void UseChangeLollipop()
	{
		Wallet.Use("change_lollipop");
		BMSoundHelper.Play ("combo1");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "ChangeLollipop");	

		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	#endregion
	#region [ function : JMFRelay | OnClickPiece | 외부에서 꺠 조각을 클릭했을 때 ]
	/// <summary>
	/// 피스를 클릭
	/// </summary>
	private void OnClickPiece(Point pt) 
	{
		BMSoundHelper.Play("touch");
	}
	#endregion
	#region [ function : JMFRelay | OnFinishCombo | 콤보 후 정지 ]
	/// <summary>
	/// 콤보 후 정지
	/// </summary>
	private void OnFinishCombo(int comboCount) 
	{
		// Combos under 4 neither show a word nor touch the best combo record.
		if(comboCount < 4)
			return;
		
		// The record in the shared game data is raised only when beaten; a tie leaves it
		// unchanged.
		if(comboCount > DataContainer<Root>.Data.gameData.record.BestCombo)
		{
			DataContainer<Root>.Data.gameData.record.BestCombo = comboCount;
		}
		
		// Each threshold is exclusive: 4 shows GOOD, 5 GREAT, 6 FANTASTIC, 7 PERFECT, 8 AWESOME
		// and 9 or more CRAZY.
		WordEffect effect = BMPool.GetItem<WordEffect>("WordEffect", effects);
			
		if(comboCount > 8) {		
			effect.ShowWord(WORD_TYPE.CRAZY);
		} else if(comboCount > 7) {
			effect.ShowWord(WORD_TYPE.AWESOME);
		} else if(comboCount > 6) {
			effect.ShowWord(WORD_TYPE.PERFECT);
		}else if(comboCount > 5) {
			effect.ShowWord(WORD_TYPE.FANTASTIC);
		} else if(comboCount > 4) {
			effect.ShowWord(WORD_TYPE.GREAT);
		} else if(comboCount > 3) {
			effect.ShowWord(WORD_TYPE.GOOD);	
		}
	}
	#endregion
	#region [ function : JMFRelay | OnShuffle | 셔플일 때 ]

	/// <summary>
	/// 셔플일 때
	/// </summary>
	private void OnShuffle() 
	{								
		WordEffect effect = BMPool.GetItem<WordEffect>("WordEffect", effects);
		effect.ShowWord(WORD_TYPE.SHUFFLE);
		// Invoke looks the method up by name, so renaming PlayShuffle stops the delayed sound
		// without a compile error.
		Invoke("PlayShuffle", 0.5f);
	}
	
	private void PlayShuffle()
	{
		BMSoundHelper.Play("shuffle");
	}
	#endregion
	#region [ function : JMFRelay | OnGameOver | 게임이 끝날 때 ]
	/// <summary>
	/// 게임이 끝날 때
	/// </summary>
	private int OnGameOver(bool isWin, int grade, int score) 
	{
		// Game over, bonus start and player move all disarm through the property, so the mask,
		// label, toggles and button depths reset too.
		Equipment = GAME_ITEM.NONE;
		return 0;
	}
	#endregion
	#region [ function : JMFRelay | OnStartBonus | 보너스 게임 시작 ]
	private void OnStartBonus()
	{
		Equipment = GAME_ITEM.NONE;
		
		WordEffect effect = BMPool.GetItem<WordEffect>("WordEffect", effects);
		effect.ShowWord(WORD_TYPE.BONUS);
	}
	#endregion
	#region [ function : JMFRelay | OnPlayerMove | 플레이어 조작이 시작될 때 ]
	private void OnPlayerMove()
	{
		Equipment = GAME_ITEM.NONE;
	}
	#endregion
	#region [ function : GameManager | OnEnableFrogJump | 개구리 점프가 가능한 상황인지 ]
	private void OnEnableFrogJump(bool enabled)
	{
		// Drives the same mask as an armed item, so this can hide it while an item is armed or
		// show it with none armed.
		ShowBoardMask(enabled);
    }
	#endregion
	
	#region [ function : tk2dUIToggleButton | 장비와 관련된 토글버튼들 ]
	/// <summary>
	/// The item comes from the ItemButton on the toggle's object, which ArrangeItemButtons assigns
	/// per level, so the same toggle can dispatch to different handlers between levels.
	/// </summary>
	private void OnClickItem(tk2dUIToggleButton toggle)
	{
		GAME_ITEM itemType = toggle.gameObject.GetComponent<ItemButton>().itemType;
		switch(itemType)
		{
			case GAME_ITEM.HAMMER: 			OnClickHammer(toggle);			break;
			case GAME_ITEM.HONEY_BRUSH: 	OnClickHoneyBrush(toggle);		break;
			case GAME_ITEM.HONEY_STICK: 	OnClickHoneyStick(toggle);		break;
			case GAME_ITEM.MAGIC_WAND: 		OnClickMagicWand(toggle);		break;
			case GAME_ITEM.CHANGE_LOLLIPOP: OnClickChangeLollipop(toggle);	break;
			case GAME_ITEM.MYSTIC_POWDER: 	OnClickMysticPowder(toggle);		break;
		}
	}
	
	/// <summary>
	/// Rejects the press by turning the toggle back off when the game is not in PLAY or the board
	/// is still moving. With stock, the toggle's new state arms or disarms the item; with none, the
	/// game pauses and the buy popup opens, and BuyCallback later refreshes counts and resumes. The
	/// touch sound plays in both branches but not after a rejection. The other item handlers below
	/// follow the same steps with their own wallet key and popup type.
	/// </summary>
	private void OnClickHammer(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickCandyHammer : Toggle is null.");
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}
		if(Wallet.GetItemCount("hammer") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.HAMMER;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.HAMMER, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickHoneyBrush(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickFatHoneyJar : Toggle is null.");
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}
		if(Wallet.GetItemCount("honey_brush") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.HONEY_BRUSH;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.HONEY_BRUSH, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickHoneyStick(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickSlimHoneyJar : Toggle is null.");
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}

		if(Wallet.GetItemCount("honey_stick") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.HONEY_STICK;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.HONEY_STICK, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickMysticPowder(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickCandyShovel : Toggle is null.");
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}
		if(Wallet.GetItemCount("mystic_powder") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.MYSTIC_POWDER;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.MYSTIC_POWDER, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickMagicWand(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickColorCollectors : Toggle is null.");
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}
		if(Wallet.GetItemCount("magic_wand") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.MAGIC_WAND;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.MAGIC_WAND, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickChangeLollipop(tk2dUIToggleButton toggle)
	{
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickColorSwitcher : Toggle is null.");
		
		// Called before the state and stability checks, so it runs on every press, including
		// presses that are then rejected.
		JMFUtils.GM.RemoveColorSwitcher();
		
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			toggle.IsOn = false;
			return;
		}
		if(JMFUtils.GM.IsAllBoardStable == false)
		{
			toggle.IsOn = false;
			return;
		}
		if(Wallet.GetItemCount("change_lollipop") > 0)
		{
			if(toggle.IsOn == true)
			{
				Equipment = GAME_ITEM.CHANGE_LOLLIPOP;
			}
			else
			{
				Equipment = GAME_ITEM.NONE;
			}
		}
		else
		{
			toggle.IsOn = false;
			JMFUtils.GM.Pause();
			Scene.ShowPopup("BuyPopup", BOOST_ITEM_TYPE.CHANGE_LOLLIPOP, BuyCallback);
		}
		BMSoundHelper.Play("touch");
	}
	
	private void OnClickPause(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click");
		
		// The click sound plays even when the pause request is ignored outside PLAY.
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			return;
		}
		
		Scene.SendMessage<PlaySceneHandler>("OnEscape", null);
	}
	#endregion
	
	#region [ function : Change Lollipop Mask 보드 마스크 켜기/끼기 ]
	private void ShowBoardMask(bool enable)
	{
		boardMask.SetActive(enable);
	}	
	#endregion
	
	#region [ 아이템을 더이상 소유하지 않는 경우, 구매창을 화면에 보여주고 그 작업을 돕는 콜백들 ]
	/// <summary>
	/// Pairs with the Pause before each BuyPopup; the parameter is ignored.
	/// </summary>
	private void BuyCallback(object param)
	{
		UpdateItems();
		JMFUtils.GM.Resume();
	}
	#endregion
	
	#region [ function : DestoryDirection 방향에 따라 모든 보드 없애기 ]
	/// <summary>
	/// Hits every board past bd in one direction, not bd itself, with delays growing per step: with
	/// delayTime 0.1 the boards are hit at 0.1, 0.2, 0.3 and so on until the indexer returns null.
	/// </summary>
	private void DestroyDirection(Board bd, JMF_DIRECTION direction, float delayTime)
	{
		Debugger.Assert(bd != null, "PlayOverlayHandler.DestroyDirection : Board is null.");
		Board _bd = bd[direction];
		float _delayTime = delayTime;
		while(_bd != null)
		{
			_bd.Hit(_delayTime);
			_bd = _bd[direction];
			_delayTime += delayTime;
		}
	}
	
	/// <summary>
	/// Unlike DestroyDirection it starts at bd itself. Each non-empty board not already in the list
	/// is added and hit at startTime plus the accumulated step; the honey items pass a step of 0,
	/// so every board is hit at 0.8. The delay also grows across skipped boards.
	/// </summary>
	private void GetBoardByDirection(ref List<Board> boards, Board bd, JMF_DIRECTION direction, float startTime, float delayTime)
	{
		Debugger.Assert(bd != null, "PlayOverlayHandler.DestroyDirection : Board is null.");
		Board _bd = bd;
		float _delayTime = startTime + delayTime;
		while(_bd != null)
		{
			if(_bd != null && (_bd.PND as EmptyPanel) == null)
			{
				if(boards.Contains(_bd) == false)
				{
					boards.Add(_bd);
					_bd.Hit(_delayTime);
				}
			}
			_bd = _bd[direction];
			_delayTime += delayTime;
		}
	}
	#endregion
	
	#region [ function : UpdateMaskPositionAndSize 보드 마스크 크기는 동적으로 계산하여 준다 ]
	/// <summary>
	/// The mask size is rebuilt before the item label and warning positions, since both read
	/// mask.size.
	/// </summary>
	private void UpdateMaskPositionAndSize(float height)
	{
		UpdateMaskPosition(height);
		UpdateMaskSize();
		UpdateItemTextPosition();
		UpdateWarningMesssgePosition(height);
	}
	
	private void UpdateMaskPosition(float height)
	{
		Vector3 maskPos = orgMaskPos;
		maskPos.y += height;
		boardMask.transform.localPosition = maskPos;
	}
	
	private void UpdateWarningMesssgePosition(float height)
	{
		Vector3 warningMessagePos = Vector3.zero;
		warningMessagePos.y = mask.transform.localPosition.y;
		// Places the message at the mask's top edge, half its height above its centre, raised
		// further by height and set to z -1.
		warningMessagePos.y += mask.size.y * 0.5f + height;
		warningMessagePos.z = -1.0f;
		warningMessage.transform.localPosition = warningMessagePos;
	}
	
	private void UpdateMaskSize()
	{
		// Scans a fixed 9 by 9 grid. For each value of the first index it measures the span from
		// the first to the last non-empty board along the second index and keeps the longest;
		// holes inside the span count. Example: non-empty at positions 2 to 6 gives 6 - 2 + 1 = 5.
		// A line with no non-empty board gives -1 from both searches and so a count of 1.
		int horizonCount = 0;
		for(int j = 0; j < 9; j++)
		{
			List<bool> boards = new List<bool>();
			for(int i = 0; i < 9; i++)
			{
				boards.Add(JMFUtils.GM[j, i].PND as EmptyPanel != null);
			}
			
			int firstBoardIndex = boards.FindIndex(delegate(bool empty) { return !empty; });
			int lastBoardIndex = boards.FindLastIndex(delegate(bool empty) { return !empty; });
			
			int count = lastBoardIndex - firstBoardIndex + 1;
			
			horizonCount = Mathf.Max(horizonCount, count);
		}
		
		// Same measure along the first index for each value of the second; this count sets the
		// width and the first one sets the height, each multiplied by the cell size.
		int verticalCount = 0;
		for(int i = 0; i < 9; i++)
		{
			List<bool> boards = new List<bool>();
			for(int j = 0; j < 9; j++)
			{
				boards.Add(JMFUtils.GM[j, i].PND as EmptyPanel != null);
			}
			
			int firstBoardIndex = boards.FindIndex(delegate(bool empty) { return !empty; });
			int lastBoardIndex = boards.FindLastIndex(delegate(bool empty) { return !empty; });
			
			int count = lastBoardIndex - firstBoardIndex + 1;
			
			verticalCount = Mathf.Max(verticalCount, count);
		}
		
		float width = verticalCount * JMFUtils.GM.Size;
		float height = horizonCount * JMFUtils.GM.Size;
		mask.size = new Vector2(width, height);
		// Build regenerates the mask with the new size.
		mask.Build();
	}
	
	private void UpdateItemTextPosition()
	{
		Vector3 position = Vector3.zero;
		position.y = mask.transform.localPosition.y;
		position.y += mask.size.y * 0.5f;
		position.z = -1.0f;
		itemText.transform.localPosition = position;
	}
	#endregion
	
	#region [ 획득 미션 아이템의 물리적인 연출 ]
	/// <summary>
	/// Shows a "+amount" label rising to half a unit above winningConditionLabel's local position
	/// while fading to clear over one second.
	/// </summary>
	private Sequence AnimateGain(int amount)
	{
		if(winningConditionGainLabel == null)
		{
			winningConditionGainLabel = GameObject.Instantiate(winningConditionLabel) as tk2dTextMesh;
			winningConditionGainLabel.transform.parent = winningConditionLabel.transform;
			winningConditionGainLabel.transform.localPosition = winningConditionLabel.transform.localPosition;
		}
		
		// Finishing any running tween with this label's id first lets a new gain restart from full
		// colour and scale.
		HOTween.Complete(winningConditionGainLabel.GetInstanceID());
		winningConditionGainLabel.color = Color.white;
		winningConditionGainLabel.text = string.Format("+{0}", amount);
		winningConditionGainLabel.scale = Vector3.one;
		winningConditionGainLabel.Commit();
		
		// This overrides the position set at creation; each animation starts two units below.
		winningConditionGainLabel.transform.localPosition = Vector3.down * 2.0f;
		
		Vector3 upPosition = winningConditionLabel.transform.localPosition;
		upPosition.y += 0.5f;
		
		float duration = 1f;
		
		// The sequence id is the label's instance id, matching the Complete call above.
		Sequence sequence = new Sequence(new SequenceParms().IntId(winningConditionGainLabel.GetInstanceID()));
		TweenParms move = new TweenParms().Prop("localPosition", upPosition).Ease(EaseType.EaseOutQuad);
		sequence.Insert(0.0f, HOTween.To(winningConditionGainLabel.transform, duration, move));
			
		TweenParms fade = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseInCirc);
		sequence.Insert(0.0f, HOTween.To(winningConditionGainLabel, duration, fade));
			
		sequence.Play();
		
		return sequence;
	}
	
	private void OnClickCoin(tk2dUIItem item)
	{
		// Ignored outside PLAY; otherwise pauses, opens the store and on close refreshes counts
		// and resumes.
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
		{
			return;
		}
		BMSoundHelper.Play("button_click");
		JMFUtils.GM.Pause();
		Scene.ShowPopup("StorePopup", null, delegate(object param) {
			UpdateItems();
			JMFUtils.GM.Resume();
		});
	}
	
	/// <summary>
	/// 재화, 파워아이템의 개수 갱신
	/// </summary>
	private void UpdateItems()
	{
		// Each button reads its own count from its current itemType.
		for(int i=0;i<itemButtons.Length;i++)
		{
			itemButtons[i].UpdateItem();
		}
	}
	
	private void OnClickEdit() 
	{
	}
	
	
	/// <summary>
	/// obj must be an object array holding the flying GameObject at index 0 and the mission target
	/// name at index 1.
	/// </summary>
	public void AnimateGainMissionItem(object obj, System.Action onComplete)
	{
		Debugger.Assert(obj != null, "PlayOverlayHandler.AnimateGainMissionItem : Items are null.");
		object[] args = (object[])obj;
		
		GameObject go = (GameObject)args[0];
		
		if(!mission.IsContainTarget((string)args[1]))
		{
			// A piece that is not a mission target goes straight back to the pool, and onComplete
			// is not called.
			BMPool.Abandon(go);
			return; // 클리어인 경우도 있으니 파티클은 날린다....
		}
			
		// The piece lives in the scene camera's world; going through screen space maps it into the
		// world of this overlay's camera so it can fly to the HUD icon.
		Vector3 screenPos = Scene.SceneCamera.WorldToScreenPoint(go.transform.position);
		Vector3 fromPos = cam.ScreenToWorldPoint( screenPos );
		
		BlockCrash _bc;
		
		Vector3 endPosition = Vector3.zero;
		Vector3 startPosition = fromPos;
		startPosition.z = endPosition.z - 1.0f;
		tk2dSprite targetSprite = null;
		// Some target names also spawn a collect burst at the start; every case then aims at the
		// mission icon for that name, falling back to the origin when no icon is found.
		switch((string)args[1])
		{
		case "Penguin":
			targetSprite = mission.GetTargetIcon("Penguin"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "IcePop":
			_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectCollect01(startPosition);
			
			targetSprite = mission.GetTargetIcon("IcePop"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "IcecreamCone":
			_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectCollect02(startPosition);
			
			targetSprite = mission.GetTargetIcon("IcecreamCone"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;
			break;
		case "CollectPenguin":
			_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectCollect03(startPosition);
			
			targetSprite = mission.GetTargetIcon("CollectPenguin"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Collect04":
			_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectCollect04(startPosition);
			
			targetSprite = mission.GetTargetIcon("Collect04"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Collect05":
			_bc = BMPool.GetItem<BlockCrash>("BlockCrash");
			_bc.ShowEffectCollect05(startPosition);
			
			targetSprite = mission.GetTargetIcon("Collect05"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		// event
		case "Shaded":
			targetSprite = mission.GetTargetIcon("Shaded"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "SpiralSnow":
			targetSprite = mission.GetTargetIcon("SpiralSnow"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Jollyfish1":
			targetSprite = mission.GetTargetIcon("Jollyfish1"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Snow":
			targetSprite = mission.GetTargetIcon("Snow"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Cage":
			targetSprite = mission.GetTargetIcon("Cage"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		case "Icing":
			targetSprite = mission.GetTargetIcon("Icing"); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;			
			break;
		default:
			targetSprite = mission.GetTargetIcon((string)args[1]); endPosition = targetSprite != null ? targetSprite.transform.position : Vector3.zero;							
			break;
		}
		// The flying piece is kept two units below the target in z.
		startPosition.z = endPosition.z - 2.0f;
		
		go.transform.position = startPosition;
		
		Vector3 orgScale = go.transform.localScale;

		// 출발점에서 튀어오르는 곳, 끝지점 계산		
        Sequence _rewardSeq = new Sequence(new SequenceParms().OnComplete(delegate() {
		}));
       	// A random side bend for the flight; a coin flip picks left or right of the start.
       	float flyWidth = Random.Range(0.5f, 2f);
        float flyHeight = Random.Range(1f, 2f);
        bool isDir = Random.Range(0, 2) == 0;
        if(!isDir)
        	flyWidth = -flyWidth;
		
		// Curved two-point path: the side point, then the icon. Example: start (0, 0), flyWidth 1
		// negated to -1 and flyHeight 1.5 give a bend through (-1, -1.5).
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(startPosition.x+flyWidth, startPosition.y-flyHeight, startPosition.z);
    	path[1] = endPosition;

		// Up to 0.2 seconds of random delay staggers pieces collected together.
		float delayTime = Random.Range(0.0f, 0.2f);
		
		// 하이라이트
		TweenParms parms = new TweenParms().Prop("localScale", orgScale * 1.2f).Ease(EaseType.EaseOutQuad);
		_rewardSeq.Insert(delayTime, HOTween.To(go.transform, 0.3f, parms));
		
		parms = new TweenParms().Prop("position", new PlugVector3Path(path, PathType.Curved)).Ease(EaseType.EaseInOutSine).OnComplete(delegate() {
			// The piece is returned to the pool when the path ends.
			BMPool.Abandon(go);
		});
		
		float duration = Random.Range(0.9f, 1.1f);

		_rewardSeq.Insert(delayTime, HOTween.To(go.transform, duration, parms));
		
		// Like endPosition, the scale falls back when the icon is missing: the piece keeps its own.
		parms = new TweenParms().Prop("localScale", targetSprite != null ? targetSprite.scale * 2.0f : orgScale).Ease(EaseType.EaseInQuad);
		_rewardSeq.Insert(delayTime, HOTween.To(go.transform, duration, parms));
		
		_rewardSeq.Play();
		
		Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() {
			if(onComplete != null)
			{
				onComplete();
			}
			
			BMSoundHelper.Play("coin2");
		}));	// 리워드을 백해야할때 호출
		
		// 1.3 seconds covers the longest flight, 0.2 delay plus 1.1 duration, so onComplete and
		// the coin sound come at or after the piece lands.
		seq.AppendInterval(1.3f);
		
		seq.Play();
	}
	
	/// <summary>
	/// Fills button slots in list order with the items the player has unlocked; the penguin check
	/// comes first, so a level flagged both ways gets the penguin list. The slots need at least as
	/// many entries as unlocked items in the chosen list.
	/// </summary>
	public void ArrangeItemButtons()
	{
		int count = 0;
		GAME_ITEM[] gameItemWithMode = etcModeItems;
		if(JMFUtils.GM.CurrentLevel.isPenguinGame)
		{
			gameItemWithMode = penguinModeItems;
		}
		else if(JMFUtils.GM.CurrentLevel.isClearShadedGame)
		{
			gameItemWithMode = shadedModeItems;
		}
		
		for(int i = 0; i < gameItemWithMode.Length; i++)
		{
			switch(gameItemWithMode[i])
			{
				case GAME_ITEM.HAMMER:
					if(DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.HAMMER;
						count++;
					}
					break;
				case GAME_ITEM.HONEY_BRUSH:
					if(DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.HONEY_BRUSH;
						count++;
					}
					break;
				case GAME_ITEM.HONEY_STICK:
					if(DataContainer<Data.Root>.Data.gameData.record.HoneyStickUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.HONEY_STICK;
						count++;
					}
					break;
				case GAME_ITEM.MAGIC_WAND:
					if(DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.MAGIC_WAND;
						count++;
					}
					break;
				case GAME_ITEM.CHANGE_LOLLIPOP:
					if(DataContainer<Data.Root>.Data.gameData.record.ChangeLollipopUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.CHANGE_LOLLIPOP;
						count++;
					}
					break;
				case GAME_ITEM.MYSTIC_POWDER:
					if(DataContainer<Data.Root>.Data.gameData.record.MysticPowderUnlocked)
					{
						itemButtons[count].itemType = GAME_ITEM.MYSTIC_POWDER;
						count++;
					}
					break;
			}
		}
		// Example: on a penguin level with the honey stick locked, slots 0 to 3 get hammer, honey
		// brush, change lollipop and mystic powder and stay active; slot 4 and any later slots are
		// hidden and reset with true.
		for(int i = 0, max = itemButtons.Length; i < max; i++)
		{
			if(i < count)
			{
				itemButtons[i].gameObject.SetActive(true);
				itemButtons[i].Reset();
			}
			else
			{
				itemButtons[i].gameObject.SetActive(false);
				itemButtons[i].Reset(true);
			}
		}
		
		UpdateItems();
	}
	#endregion
}
