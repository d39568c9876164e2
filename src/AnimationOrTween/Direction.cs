namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the tween when the trigger condition is met.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so the sign gives the direction, and Toggle is 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
