/*
 * Describes one reel symbol parsed from config: sprite, atlas, optional special type and insertion
 * chance. SlotConfig attaches the animation and payout table later. The atlas comes either from
 * the download callback or from SetAtlas, which uses the controller's shared marks atlas. The
 * callback also starts the animation's download and then signals OnEndInit.
 */
using UnityEngine;
using System;
using OnePF;

[Serializable]
public class MarkInfo 
{
	public int id;

	public string spriteName = string.Empty; 

	public string atlas_name = string.Empty; 

	public UIAtlas spriteAtlas;

	public AnimationInfo animationInfo;

	public RationInfo rationInfo;

	public EExtraMarkType markType;

	public float chance;

	private Action OnEndInit;

	public bool have_animation
	{
		get
		{
			return (animationInfo != null);
		}
	}


	public MarkInfo(JSON json)
	{
		id = json.ToInt("id");
		spriteName = json.ToString("name");
		atlas_name = json.ToString("atlas");

		// Without "extra" or "chance", markType keeps the enum's zero value and chance stays 0.
		if (json.fields.ContainsKey("extra"))
		{
			markType = (EExtraMarkType)System.Enum.Parse(typeof(EExtraMarkType), json.ToString("extra"), true);
		}
		if (json.fields.ContainsKey("chance"))
		{
			chance = json.ToFloat("chance");
		}
	}

	public bool CanInsert()
	{
		// A chance of 0.25 passes about one roll in four, and a chance of 1 always passes.
		return (UnityEngine.Random.Range(0f, 1f) <= chance); 
	}

	public void DownloadAtlas(Action OnEndInit)
	{
		this.OnEndInit = OnEndInit;
		ResourcesDownloader.Download(GetAtlasName(), EResourceType.atlas, OnAtlasDownloaded);
	}

	void OnAtlasDownloaded(object sender, System.EventArgs e)
	{
		if (sender is UIAtlas)
		{
			if (((UIAtlas)sender).name == GetAtlasName())
			{
				spriteAtlas = (UIAtlas)sender;
			}

			if (have_animation)
			{
				animationInfo.DownloadAtlas();
			}
		}

		// Runs even when the sender isn't an atlas or its name doesn't match.
		if (OnEndInit != null)
		{
			OnEndInit();
		}
	}

	private string GetAtlasName()
	{
		return atlas_name;
	}

	public void SetAtlas()
	{
		spriteAtlas = UISlotController.instance.marksAtlas;
		if(have_animation)
		{
            animationInfo.SetAtlas();
		}
	}
}
