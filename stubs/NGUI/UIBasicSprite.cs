// Stands in for NGUI's UIBasicSprite: the base of the sprite-like widgets.
public abstract class UIBasicSprite : UIWidget
{
}
