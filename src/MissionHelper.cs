/*
 * Maps game enum values and jewel color indexes to sprite name strings. Each method starts from an
 * empty string and fills it in a switch, so any value without a case returns string.Empty instead
 * of throwing, and callers must handle that. GetStringColor supplies the color word that the
 * three-argument GetSpecialJewelSpriteName appends to a prefix, while GetJewelSpriteName keeps its
 * own separate table of full names.
 */
using UnityEngine;

public static class MissionHelper {
    /// <summary>
    /// Only SPIRALSNOW and JOLLYFISH have sprites here; every other blocker type returns an empty
    /// string.
    /// </summary>
    public static string GetBlockerSpriteName(BLOCKER_TYPE type) {
        string result = string.Empty;

        switch (type) {
            case BLOCKER_TYPE.SPIRALSNOW: result = "spiralsnow"; break;
            case BLOCKER_TYPE.JOLLYFISH: result = "jollyfish1"; break;
        }

        return result;
    }

    /// <summary>
    /// Five treasure types map to numbered collect sprites; any other value gives string.Empty.
    /// </summary>
    public static string GetTreasureSpriteName(TREASURE_TYPE type) {
        string result = string.Empty;

        switch(type) {
            case TREASURE_TYPE.ICE_POP: result = "collect001"; break;
            case TREASURE_TYPE.ICECREAM_CONE: result = "collect002"; break;
            case TREASURE_TYPE.COLLECT_PENGUIN: result = "collect003"; break;
            case TREASURE_TYPE.COLLECT04: result = "collect004"; break;
            case TREASURE_TYPE.COLLECT05: result = "collect005"; break;
        }

        return result;
    }

    /// <summary>
    /// Takes a raw int that is compared against the JEWEL_COLOR values cast to int, so an index
    /// outside those six colors, such as a negative one, returns an empty string.
    /// </summary>
    public static string GetJewelSpriteName(int index) 
    {
		string spriteName = string.Empty;

        switch (index)
        {
            case (int)JEWEL_COLOR.RED:      // red
                spriteName = "block_red"; break;
            case (int)JEWEL_COLOR.YELLOW:      // yellow
				spriteName = "block_yellow"; break;
            case (int)JEWEL_COLOR.GREEN:      // green
				spriteName = "block_green"; break;
			case (int)JEWEL_COLOR.BLUE:      // blue
				spriteName = "block_blue"; break;
			case (int)JEWEL_COLOR.PURPLE:      // purple
	            spriteName = "block_purple"; break;
			case (int)JEWEL_COLOR.ORANGE:      // orange
	            spriteName = "block_orange"; break;
        }

        return spriteName;
    }

	/// <summary>
	/// Gives one fixed icon per combine type, regardless of piece orientation or color; R uses
	/// "rainbow" rather than an icon_goal name.
	/// </summary>
	public static string GetSpecialJewelSpriteName(SJ_COMBINE_TYPE type)
	{
		string spriteName = string.Empty;
		
		switch(type)
		{
        case SJ_COMBINE_TYPE.L: spriteName = "icon_goal_l"; break;
        case SJ_COMBINE_TYPE.LL: spriteName = "icon_goal_l2"; break;
        case SJ_COMBINE_TYPE.LB: spriteName = "icon_goal_dia_l"; break;
        case SJ_COMBINE_TYPE.LR: spriteName = "icon_goal_l_rb"; break;    
        case SJ_COMBINE_TYPE.B: spriteName = "icon_goal_dia"; break;
        case SJ_COMBINE_TYPE.BB: spriteName = "icon_goal_dia2"; break;
        case SJ_COMBINE_TYPE.BR: spriteName = "icon_goal_dia_rb"; break;
        case SJ_COMBINE_TYPE.R: spriteName = "rainbow"; break;
        case SJ_COMBINE_TYPE.RR: spriteName = "icon_goal_rb_rb"; break;
        case SJ_COMBINE_TYPE.X: spriteName = "icon_goal_x"; break;
        case SJ_COMBINE_TYPE.LX: spriteName = "icon_goal_l_x"; break;
        case SJ_COMBINE_TYPE.BX: spriteName = "icon_goal_dia_x"; break;
        case SJ_COMBINE_TYPE.RX: spriteName = "icon_goal_x_rb"; break;
        case SJ_COMBINE_TYPE.XX: spriteName = "icon_goal_x2"; break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Uses the same table as the one-argument overload except for L, B and X, whose names are
	/// built from a prefix plus the color word. For example, B with colorIndex equal to
	/// (int)JEWEL_COLOR.BLUE gives "bomb_blue".
	/// </summary>
	public static string GetSpecialJewelSpriteName(SJ_COMBINE_TYPE type, PieceDefinition pd, int colorIndex)
	{
		string spriteName = string.Empty;
		
		switch (type)
		{
        case SJ_COMBINE_TYPE.L:
			// pd is only read in the L case. A HorizontalPiece selects the "h_" prefix, and any
			// other definition, including null, selects "v_", because the is check fails on null.
			if (pd is HorizontalPiece)
				spriteName = "h_" + GetStringColor(colorIndex);
			else
				spriteName = "v_" + GetStringColor(colorIndex);
			break;
			
        case SJ_COMBINE_TYPE.LL: spriteName = "icon_goal_l2"; break;
        case SJ_COMBINE_TYPE.LB: spriteName = "icon_goal_dia_l"; break;
        case SJ_COMBINE_TYPE.LR: spriteName = "icon_goal_l_rb"; break;    
        // If colorIndex matches no color, GetStringColor returns empty and the result is only the
        // prefix "bomb_".
        case SJ_COMBINE_TYPE.B: spriteName = "bomb_" + GetStringColor(colorIndex); break;
        case SJ_COMBINE_TYPE.BB: spriteName = "icon_goal_dia2"; break;
        case SJ_COMBINE_TYPE.BR: spriteName = "icon_goal_dia_rb"; break;
        case SJ_COMBINE_TYPE.R: spriteName = "rainbow"; break;
        case SJ_COMBINE_TYPE.RR: spriteName = "icon_goal_rb_rb"; break;
        case SJ_COMBINE_TYPE.X: spriteName = "x_" + GetStringColor(colorIndex); break;
        case SJ_COMBINE_TYPE.LX: spriteName = "icon_goal_l_x"; break;
        case SJ_COMBINE_TYPE.BX: spriteName = "icon_goal_dia_x"; break;
        case SJ_COMBINE_TYPE.RX: spriteName = "icon_goal_x_rb"; break;
        case SJ_COMBINE_TYPE.XX: spriteName = "icon_goal_x2"; break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Returns lowercase color words for the six JEWEL_COLOR values and empty for anything else;
	/// the built sprite names depend on these exact spellings.
	/// </summary>
	public static string GetStringColor(int colorIndex)
	{
		string color = string.Empty;
		switch (colorIndex)
		{
            case (int)JEWEL_COLOR.RED:      // red
                color = "red"; break;
            case (int)JEWEL_COLOR.YELLOW:      // yellow
                color = "yellow"; break;
            case (int)JEWEL_COLOR.GREEN:      // green
                color = "green"; break;
			case (int)JEWEL_COLOR.BLUE:      // blue
                color = "blue"; break;
            case (int)JEWEL_COLOR.PURPLE:      // purple
	            color = "purple"; break;
            case (int)JEWEL_COLOR.ORANGE:      // orange
	            color = "orange"; break;
		}
		
		return color;
    }
}
