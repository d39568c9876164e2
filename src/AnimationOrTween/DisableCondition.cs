namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the tween that was triggered is finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Mirrors Direction: -1 disables after reverse, 1 after forward, and 0 never disables.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
