namespace AnimationOrTween
{
    /// <summary>
    /// Whether to disable the game object once the tween finishes.
    /// </summary>

    public enum DisableCondition
    {
		/// <summary>
		/// Uses the same -1 and 1 as Direction, for reverse and forward.
		/// </summary>
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
