/// <summary>
/// Fixed facts about the game: the game levels are scenes 3 to 3 + levelCount - 1.
/// </summary>
public static class GameInfo
{
	public const int levelCount = 4;
}
