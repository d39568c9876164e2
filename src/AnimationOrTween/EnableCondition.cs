namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the game object when it's disabled and the event condition is met.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Declared in namespace AnimationOrTween even though its folder is PhotonNetwork.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
