/// <summary>
/// Kind of a reel mark; read from the slot config's "extra" field, and a mark without one stays
/// a plain mark.
/// </summary>
public enum EExtraMarkType
{
	mark = 0,
	wild,
	scatter,
	bonus
}
