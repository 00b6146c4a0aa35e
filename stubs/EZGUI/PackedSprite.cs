// Stand-in for EZGUI's PackedSprite: a plain sprite; keeps its values and draws nothing.
public class PackedSprite : AutoSpriteBase
{
}
