/// <summary>
/// Kind of asset ResourcesDownloader loads.
/// </summary>
public enum EResourceType
{
	texture,
	material,
	atlas,
	sound
}
