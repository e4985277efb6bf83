/// <summary>
/// Android's immersive full-screen mode for the game's activity. Off Android there is no system
/// bar to hide, so adding the activity does nothing.
/// </summary>
public static class ImmersiveMode
{
	public static void AddCurrentActivity()
	{
	}
}
