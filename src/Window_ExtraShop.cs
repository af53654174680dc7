/*
 * Shop for extra scatter, wild and bonus marks. It shows the player's counts and refreshes them
 * whenever Player.onExtraMarksCountChanged fires. The buy methods start purchases through
 * OpenIABSlots. OnUpdatePrices copies formatted prices into the m_Prices slot that matches each
 * product id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Window_ExtraShop : WindowBase
{
    public UILabel labelScatterCount;
    public UILabel labelWildCount;
    public UILabel labelBonusCount;

	[SerializeField]
    private UILabel[] m_Prices;
    

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_shop;
	}

	internal override bool CanShowBanner()
	{
		return true;
	}

	/// <summary>
	/// Scatter is checked first. "wild_pack" gives 1, "bonus_x2" gives -1 because bonus_x ids are
	/// excluded, and an id with no match gives -1.
	/// </summary>
	private int GetIndexByProduct(string product)
	{
		if (product.Contains("scatter"))
		{
			return 2;
		}
		else if (product.Contains("wild"))
		{
			return 1;
		}
		else if (product.Contains("bonus") && !product.Contains("bonus_x"))
		{
			return 0;
		}
		return -1;
	}

	IEnumerator InitPrices()
	{
		yield return 0;
	}

	private void OnUpdatePrices(object sender, System.EventArgs e)
	{
		foreach (KeyValuePair<string, string> pair in OpenIABSlots.formatted_prices)
		{
			int index = GetIndexByProduct(pair.Key);
			if (index != -1)
			{
				m_Prices[index].text = pair.Value;
			}
		}
	}

    void Start()
    {
        Player.onExtraMarksCountChanged += UpdateLabels;
        // UpdateLabels ignores its arguments, so these values only fill the event signature for
        // the first refresh.
        UpdateLabels(EExtraMarkType.mark, 0);
    }

    void UpdateLabels(EExtraMarkType markType, int count)
    {
        labelScatterCount.text = World.player.get_extra_scatter_count().ToString();
        labelWildCount.text = World.player.get_extra_wild_count().ToString();
        labelBonusCount.text = World.player.get_extra_bonus_count().ToString();
    }

    void buy_wild()
    {
		OpenIABSlots.purchaseProduct("wild");
    }

    void buy_bonus()
    {
		OpenIABSlots.purchaseProduct("bonus");
    }

    void buy_scatter()
    {
		OpenIABSlots.purchaseProduct("scatter");
    }

    void OnDestroy()
    {
        Player.onExtraMarksCountChanged -= UpdateLabels;
    }
}
