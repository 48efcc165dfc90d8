namespace AnimationOrTween
{
    /// <summary>
    /// The direction that the tween is supposed to play in.
    /// </summary>

    public enum Direction
    {
		/// <summary>
		/// Reverse and Forward are -1 and 1, so each negates the other.
		/// </summary>
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	}
} 
