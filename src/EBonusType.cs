/// <summary>
/// What a box of the box bonus game holds.
/// </summary>
public enum EBonusType
{
	coins,
	gems,
	wild,
	scatter
}
