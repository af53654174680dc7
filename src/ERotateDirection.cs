/// <summary>
/// Direction a reel spins in, read from the slot config; None is the unset value.
/// </summary>
public enum ERotateDirection
{
	None = 0,
	Up,
	Down,
	Left,
	Right
}
