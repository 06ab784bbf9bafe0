// The host's part (stands in for the engine loading scenes and the phone): the play scene with its board object,
// its overlay and the pooled blocks and panels of the board engine; and the touches and swipes on the board.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Prefabs
{
	/// <summary>
	/// The piece definitions in the order the level layouts index them (CONTRACTS "Order of definitions").
	/// </summary>
	static readonly Type[] pieceTypes =
	{
		typeof(NormalPiece), typeof(SpecialFive), typeof(XPiece), typeof(BombPiece), typeof(HorizontalPiece),
		typeof(VerticalPiece), typeof(RainbowBombPiece), typeof(RainbowXPiece), typeof(ChameleonPiece), typeof(PenguinPiece),
		typeof(SpiralSnowPiece), typeof(IcePopPiece), typeof(IcecreamConePiece), typeof(Collect04Piece), typeof(Collect05Piece),
		typeof(NormalPiece), typeof(Jollyfish2Piece), typeof(JollyfishPiece), typeof(NormalPiece), typeof(NormalPiece),
		typeof(NormalPiece), typeof(NormalPiece),
	};

	static readonly Type[] panelTypes =
	{
		typeof(PanelDefinition), typeof(EmptyPanel), typeof(SnowmanPanel), typeof(CagePanel), typeof(SnowPanel),
		typeof(ColorIcingPanel), typeof(ColorPie5), typeof(ColorPie6), typeof(PanelDefinition), typeof(PanelDefinition),
		typeof(PanelDefinition), typeof(ConveyorPanel),
	};

	static partial void RegisterBoard()
	{
		var scene = PrefabBuilder.Register("PlayScene", typeof(PlaySceneHandler), typeof(Camera));

		// The board object: the GameManager, then one component per piece kind and panel kind, in layout order.
		var board = new GameObject("Board");
		board.transform.parent = scene.transform;
		board.AddComponent<GameManager>();
		var pieces = new GameObject[][]
		{
			Blocks("Block", 6, typeof(Block)), Blocks("SpecialFive", 1, typeof(Block)), Blocks("XPiece", 6, typeof(Block)),
			Blocks("Bomb", 6, typeof(Block)), Blocks("Horizontal", 6, typeof(Block)), Blocks("Vertical", 6, typeof(Block)),
			Blocks("RainbowBomb", 1, typeof(Block)), Blocks("RainbowX", 1, typeof(Block)), Chameleons(), Penguins(),
			Blocks("SpiralSnow", 1, typeof(SpiralSnow)), Blocks("IcePop", 1, typeof(IcePop)),
			Blocks("IcecreamCone", 1, typeof(IcecreamCone)), Blocks("Collect04", 1, typeof(Collect04)),
			Blocks("Collect05", 1, typeof(Collect05)), Blocks("TimeBomb", 6, typeof(TimeBomb)),
			Blocks("Jollyfish2", 1, typeof(Jollyfish)), Blocks("Jollyfish1", 1, typeof(Jollyfish)),
			Blocks("Mystery", 6, typeof(Mystery)), Blocks("Frog", 1, typeof(Frog)), Blocks("Yeti", 1, typeof(Block)),
			Blocks("Cake", 1, typeof(Block)),
		};
		for (int i = 0; i < pieceTypes.Length; i++)
		{
			var pd = (PieceDefinition)board.AddComponent(pieceTypes[i]);
			pd.prefabs = pieces[i];
			pd.destroyScore = i == 0 ? 20 : 50;
			pd.createScore = 100;
		}

		var panels = new GameObject[][]
		{
			new[] { PrefabBuilder.Register("DefaultPanel", typeof(DefaultPanel), typeof(SpriteRenderer)) },
			new GameObject[0],
			Panels("SnowmanPanel", 3, typeof(Panel)), Panels("CagePanel", 1, typeof(Panel)), Panels("SnowPanel", 3, typeof(Panel)),
			Panels("IcingPanel", 1, typeof(Panel), typeof(ColorIcing)),
			new[] { Pie("ColorPie5", COLORPIE_TYPE.FIVE, 5) }, new[] { Pie("ColorPie6", COLORPIE_TYPE.SIX, 6) },
			Panels("Creator", 1, typeof(Creator)), Panels("PortalIn", 1, typeof(Panel), typeof(Portal), typeof(PortalAnimation)),
			Panels("PortalOut", 1, typeof(Panel), typeof(Portal), typeof(PortalAnimation)),
			Panels("Plate", 1, typeof(Plate)),
		};
		panels[10][0].GetComponent<PortalAnimation>().isReverse = true;
		foreach (var icing in panels[5])
		{
			icing.GetComponent<ColorIcing>().sprites = new[] { new Sprite(), new Sprite() };
		}
		for (int i = 0; i < panelTypes.Length; i++)
		{
			var pnd = (PanelDefinition)board.AddComponent(panelTypes[i]);
			pnd.prefabs = panels[i];
			pnd.destroyScore = 50;
		}
		PrefabBuilder.Register("Shaded", typeof(SpriteRenderer));

		// The overlay: level label, goal strip, five item buttons (toggles sending OnClickItem, which hands each to
		// its item's handler) and the board mask.
		var itemMethods = new[] { "OnClickItem", "OnClickHammer", "OnClickHoneyBrush", "OnClickHoneyStick", "OnClickMagicWand",
			"OnClickChangeLollipop", "OnClickMysticPowder" };
		PrefabBuilder.NoButton.UnionWith(itemMethods);
		int defaultCount = PrefabBuilder.DefaultCount;
		PrefabBuilder.DefaultCount = 5;
		var overlay = PrefabBuilder.AddChild(scene, "PlayOverlay", typeof(PlayOverlayHandler));
		PrefabBuilder.DefaultCount = defaultCount;
		PrefabBuilder.NoButton.ExceptWith(itemMethods);
		foreach (var button in overlay.GetComponent<PlayOverlayHandler>().itemButtons)
		{
			PrefabBuilder.AddToggle(button.gameObject, overlay, "OnClickItem");
		}
	}

	/// <summary>
	/// Pooled block prefabs named name_0 .. name_(count-1) (just name for one).
	/// </summary>
	static GameObject[] Blocks(string name, int count, Type block)
	{
		var blocks = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			blocks[i] = PrefabBuilder.Register(count == 1 ? name : name + "_" + i, block, typeof(SpriteRenderer));
		}
		return blocks;
	}

	static GameObject[] Chameleons()
	{
		var chameleon = PrefabBuilder.Register("Chameleon", typeof(Chameleon), typeof(SpriteRenderer));
		var sprites = new Sprite[6];
		for (int i = 0; i < 6; i++)
		{
			sprites[i] = new Sprite();
		}
		chameleon.GetComponent<Chameleon>().sprites = sprites;
		return new[] { chameleon, chameleon, chameleon, chameleon, chameleon, chameleon };
	}

	/// <summary>
	/// The penguin's idle animation sits on a child, which it moves down so the feet touch the cell.
	/// </summary>
	static GameObject[] Penguins()
	{
		var penguins = Blocks("Penguin", 6, typeof(Penguin));
		foreach (var penguin in penguins)
		{
			PrefabBuilder.AddChild(penguin, "Body", typeof(SpriteRenderer), typeof(PenguinAni));
		}
		return penguins;
	}

	static GameObject[] Panels(string name, int count, params Type[] types)
	{
		var panels = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			panels[i] = PrefabBuilder.Register(count == 1 ? name : name + "_" + (i + 1), types);
			panels[i].AddComponent<SpriteRenderer>();
		}
		return panels;
	}

	static GameObject Pie(string name, COLORPIE_TYPE type, int colors)
	{
		var pie = PrefabBuilder.Register(name, new Dictionary<string, int> { { "colorObjs", colors } }, typeof(ColorPie));
		pie.GetComponent<ColorPie>().Type = type;
		return pie;
	}
}

/// <summary>
/// The phone's touches on the board: the engine's mouse messages to the tracker of a cell (its piece, else its
/// panel), as a finger pressing, sliding off to the next cell (or off the board) and lifting would send them.
/// </summary>
public static class BoardInput
{
	public static void Swipe(int x, int y, JMF_DIRECTION direction)
	{
		var from = Tracker(x, y);
		if (from == null)
		{
			return;
		}
		from.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
		var bd = JMFUtils.GM[x, y];
		var to = bd == null || bd[direction] == null ? null : Tracker(bd[direction].X, bd[direction].Y);
		if (to != null)
		{
			to.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
		}
		from.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
	}

	public static void Touch(int x, int y)
	{
		var go = Tracker(x, y);
		if (go != null)
		{
			go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	static readonly string[] pieceCodes = { " ", "@", "x", "*", "-", "|", "B", "X", "c", "p", "S", "I", "C", "4", "5", "t", "J", "j", "?", "F", "Y", "K" };
	static readonly string[] panelCodes = { "..", "  ", "Sm", "Cg", "Sn", "Ic", "P5", "P6", "Cr", "Pi", "Po", "Cv" };
	const string colorLetters = "rygbpo";

	/// <summary>
	/// What the player sees of the board: a row of cells per line, top first (colour letter r y g b p o and the piece
	/// kind: - | line, * bomb, x cross, @ five, B rainbow bomb, X rainbow X, c chameleon, p penguin, S spiral snow,
	/// J j jollyfish, I C 4 5 treasures, t time bomb, ? mystery, F frog, Y yeti, K cake, then the first letter of a panel
	/// under it other than the default; an empty cell shows its panel: Sm snowman, Cg cage, Sn snow, Ic icing, P5 P6
	/// colour pies, Cr creator, Pi Po portal in and out, Cv conveyor, two blanks off the board),
	/// then the moves, score and goals.
	/// </summary>
	public static IEnumerable<string> Lines()
	{
		var gm = JMFUtils.GM;
		if (gm == null || gm.CurrentLevel == null)
		{
			yield break;
		}
		for (int y = 8; y >= 0; y--)
		{
			var row = y + " ";
			for (int x = 0; x < 9; x++)
			{
				var bd = gm[x, y];
				var panel = panelCodes[gm.PanelDefinitions.IndexOf(bd.PND)];
				if (bd.Piece != null)
				{
					var color = bd.Piece.ColorIndex >= 0 ? colorLetters[bd.Piece.ColorIndex].ToString() : " ";
					row += " " + color + pieceCodes[Math.Max(0, gm.PieceDefinitions.IndexOf(bd.Piece.PD))] + (panel == ".." ? " " : panel.Substring(0, 1));
				}
				else
				{
					row += " " + panel + " ";
				}
			}
			yield return row;
		}
		yield return "   0   1   2   3   4   5   6   7   8";
		yield return string.Format("moves {0}  score {1}  state {2}  ice {3}{4}", gm.MovesLeft, gm.Score, gm.State, gm.ShadedCount,
			gm.IsAllBoardStable ? "" : "  (moving)");
	}

	/// <summary>
	/// The object that takes the touches of cell (x, y), or null off the board or on an empty cell.
	/// </summary>
	static GameObject Tracker(int x, int y)
	{
		var bd = JMFUtils.GM == null ? null : JMFUtils.GM[x, y];
		if (bd == null)
		{
			return null;
		}
		return bd.Piece != null ? bd.Piece.GO : bd.PanelGO;
	}
}
