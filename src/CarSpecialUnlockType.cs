/// <summary>
/// How a car is unlocked besides buying it: none for an ordinary car, by a social media action
/// (the news van) or by beating the shady dealer in a race.
/// </summary>
public enum CarSpecialUnlockType
{
	none,
	socialmedia,
	shadydealer
}
