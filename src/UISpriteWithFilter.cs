/// <summary>
/// Sprite of the HP bar's front layer, which HUDManager fills to the player's HP.
/// </summary>
public class UISpriteWithFilter : UISprite
{
}
