/*
 * Items the overlay can equip; GameManager reads NONE, CHANGE_LOLLIPOP and MYSTIC_POWDER.
 */
namespace GameData
{
    public enum GAME_ITEM
    {
        NONE,
        HAMMER,
        HONEY_BRUSH,
        HONEY_STICK,
        MAGIC_WAND,
        CHANGE_LOLLIPOP,
        MYSTIC_POWDER,
    }
}
