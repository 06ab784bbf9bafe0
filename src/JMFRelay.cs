using System;
using System.Reflection;

/// <summary>
/// Events of the board engine. They are plain delegate fields, so listeners may test them for null;
/// the Fire/on methods raise them for the blocks and definitions.
/// </summary>
public static class JMFRelay
{
	static JMFRelay()
	{
		// The engine stand-in's reset (tests) drops every listener.
		UnityEngine.Engine.Resetting += delegate()
		{
			foreach (FieldInfo field in typeof(JMFRelay).GetFields(BindingFlags.Public | BindingFlags.Static))
				field.SetValue(null, null);
		};
	}

	#region Game
	public static Action OnGameReady;
	public static Action OnPlayerMove;
	public static Action OnBoardStable;
	public static Action<int> OnFinishCombo;
	public static Action OnShuffle;
	public static Action OnStartBonus;
	/// <summary>
	/// (isWin, grade, score). A loss is fired when the moves run out with goals unmet.
	/// </summary>
	public static Func<bool, int, int, int> OnGameOver;
	public static Action<Point> OnClickPiece;
	public static Action<Point> OnClickPanel;
	#endregion

	#region Goals
	public static Action OnChangeRemainShadeForDisplay;
	public static Action<int> OnChangeRemainSnowman;
	public static Action<int> OnChangeRemainCage;
	public static Action<int> OnChangeRemainSnow;
	public static Action<int> OnChangeRemainIcing;
	public static Action<int> OnChangeRemainTimeBomb;
	public static Action<int> OnChangeRemainMystery;
	public static Action<int> OnChangeRemainCake;
	public static Action<int> OnChangeRemainChameleon;
	public static Action<int> OnChangeRemainPenguin;
	public static Action<int> OnChangeRemainPenguinForDisplay;
	public static Action<int> OnChangeYetiHealth;
	public static Action<int, int> OnCollectJewel;
	public static Action<TREASURE_TYPE, int> OnCollectTreasureForDisplay;
	public static Action<BLOCKER_TYPE, int> OnCollectBlockerForDisplay;
	public static Action<SJ_COMBINE_TYPE, int> OnCollectSpecialJewel;
	#endregion

	#region Fire
	public static void FireOnChangeRemainPenguin(int remain)
	{
		if (OnChangeRemainPenguin != null) OnChangeRemainPenguin(remain);
	}

	public static void onChangeRemainSnowman(int count)
	{
		if (OnChangeRemainSnowman != null) OnChangeRemainSnowman(count);
	}

	public static void onChangeRemainCage(int count)
	{
		if (OnChangeRemainCage != null) OnChangeRemainCage(count);
	}

	public static void onChangeRemainSnow(int count)
	{
		if (OnChangeRemainSnow != null) OnChangeRemainSnow(count);
	}

	public static void onChangeRemainIcing(int count)
	{
		if (OnChangeRemainIcing != null) OnChangeRemainIcing(count);
	}

	public static void onChangeRemainTimeBomb(int count)
	{
		if (OnChangeRemainTimeBomb != null) OnChangeRemainTimeBomb(count);
	}

	public static void onChangeRemainMystery(int count)
	{
		if (OnChangeRemainMystery != null) OnChangeRemainMystery(count);
	}
	#endregion
}
