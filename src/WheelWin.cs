/// <summary>
/// Prizes of the wheel of fortune. The value is the sector: the wheel stops at value * 60 degrees,
/// so the order is the order of the sectors (and of WheelWinManager's labels).
/// </summary>
public enum WheelWin
{
	crystals = 0,
	treasury = 1,
	magic_box = 2,
	wild = 3,
	bonus = 4,
	scatter = 5
}
