/// <summary>
/// The animation curves SlotTweenManager holds, one per kind of tween.
/// </summary>
public enum ETweenType
{
	window_show,
	window_hide,
	elemet_win
}
