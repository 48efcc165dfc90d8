/// <summary>
/// Tween groups set on UITweener.tweenGroup in the editor, for objects that carry more than one
/// tween of the same kind: group 0 grows the object in, group 1 shrinks it away.
/// </summary>
public enum TweenGroup
{
    Larger = 0,
    Smaller = 1
}
