/*
 * Holds one mark's animation data parsed from config and resolves the atlas used to draw it. The
 * atlas is set in one of two ways. A download callback keeps the sender only when its name equals
 * atlas_name. SetAtlas instead picks one of the controller's preloaded atlases by name and sets
 * the vertical offset dy.
 */
using UnityEngine;
using OnePF;

public class AnimationInfo
{
	public int id;

	public string sprite = string.Empty;
	public string atlas_name = string.Empty;
	public string prefix = string.Empty;

	public UIAtlas atlas;

	public float dy;

	public AnimationInfo(JSON json)
	{
		id = json.ToInt("id");
		sprite = json.ToString("sprite");
		atlas_name = json.ToString("atlas");
		prefix = json.ToString("prefix");
	}

	public void DownloadAtlas()
	{
		// An empty name requests nothing, and atlas stays null until SetAtlas assigns it.
		if (atlas_name != string.Empty)
		{
			ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnAtlasDownloaded);
		}
	}

	void OnAtlasDownloaded(object sender, System.EventArgs e)
	{
		if (!(sender is UIAtlas))
		{
			return;
		}

		if (((UIAtlas)sender).name == atlas_name)
		{
			atlas = (UIAtlas)sender;
		}
	}

    public void SetAtlas()
    {
		// Any other name leaves atlas and dy unchanged. For the three names handled, dy is the
		// parsed config shift plus 49, and the parse throws on non-numeric text.
		switch(atlas_name)
		{
		case "AnimBonusAtlas":
			atlas = UISlotController.instance.bonusAtlas;
			dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;	
			break;
		case "AnimScatterAtlas":
			atlas = UISlotController.instance.scatAtlas;
			dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;
			break;
		case "AnimWildAtlas":
			atlas = UISlotController.instance.wildAtlas;
			dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;
			break;
		}
    }
}
