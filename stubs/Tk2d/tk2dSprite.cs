// Stand-in for 2D Toolkit's tk2dSprite: plain, only what the game's scripts call.
public class tk2dSprite : tk2dBaseSprite
{
}
