/*
 * Lists UI trigger criteria as implicit values counting from zero in declared order, so reordering
 * members changes their stored numbers.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// UI trigger criteria.
    /// </summary>

    public enum Trigger
    {
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
} 
