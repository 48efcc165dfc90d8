namespace AnimationOrTween
{
    /// <summary>
    /// Whether to enable the target game object prior to animating it.
    /// </summary>

    public enum EnableCondition
    {
		/// <summary>
		/// Values are implicit 0 to 2, so the default is DoNothing.
		/// </summary>
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
} 
