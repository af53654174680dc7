/// <summary>
/// The game's screens; each name is also the name of the screen's prefab.
/// </summary>
public enum EScreen
{
	invalid,
	lobby,
	slots,
	match3
}
