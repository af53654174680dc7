/// <summary>
/// The countdowns TimerManager keeps.
/// </summary>
public enum ETimer
{
	bonus,
	wheel_of_fortune,
	first_purchase
}
