/// <summary>
/// The screen on show, read by the back key.
/// </summary>
public enum ScreenType
{
	CUT_SCREEN,
	TITLE_SCREEN,
	RANKING_SCREEN,
	PLAYGAME_SCREEN,
}
