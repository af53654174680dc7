/// <summary>
/// What the wheel's magic box holds: a purchase discount or a pack of extra marks; the wheel
/// draws 1 or 2.
/// </summary>
public enum WheelWinExt
{
	discount = 1,
	extra_pack = 2
}
