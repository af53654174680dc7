/// <summary>
/// Where TweenValue sends its value: none (the default) calls ActionValue and sends the value by
/// message, label writes a UILabel's text, slider a UISlider's value.
/// </summary>
public enum UIType
{
	none = 0,
	label,
	slider
}
