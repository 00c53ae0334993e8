/// <summary>
/// Static slots through which scene components reach shared objects; TitleScreenMenuManager
/// registers itself here in Awake.
/// </summary>
public static class BlackBoard
{
	public static TitleScreenMenuManager TitleScreenMenuManager;
	public static Peli Peli;
	public static ScoreLabel ScoreLabel;
	public static Kombot Kombot;
}
