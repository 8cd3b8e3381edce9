/// <summary>
/// The game's UIPlayTween for the reload warnings.
/// </summary>
public class UIPlayTweenStickMan : UIPlayTween
{
}
