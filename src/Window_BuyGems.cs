/*
 * Gem shop popup. Start builds one line for each gems price from priceManager by cloning a hidden
 * template into the grid, and every Player.onPurchase rebuilds the list. When the window opens
 * with a positive wheel purchase bonus, a bonus badge scales in with a sound. When that tween
 * ends, every line plays its bonus animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Window_BuyGems : WindowBase {

	public UIGrid gridCosts;
	public Transform blankLine;
	public UILabel labelBonusType;
	public UILabel labelBonusPercent;
	public Transform wheelBonus;

    [SerializeField]
    private BuyGemsWindowLine[] lines;

    public override EGameWindow GetWindowType()
    {
        return EGameWindow.wnd_add_gems;
    }

	internal override bool CanShowBanner()
	{
		return true;
	}

	void Start()
	{
		// The template is moved under the window and hidden, so it is not among the grid children
		// that InitCosts destroys.
		blankLine.parent = transform;
		blankLine.gameObject.SetActive (false);
		Player.onPurchase += InitCosts;
		// The sku argument is ignored; an empty string triggers the first build.
		InitCosts(string.Empty);
	}

	public override void OnWindowShow()
	{
		base.OnWindowShow();
		int bonus_percent = World.player.get_wheel_purchase_bonus();
		if( bonus_percent > 0)
		{
			// Turning the badge off and on again makes its components run OnEnable again.
			wheelBonus.gameObject.SetActive(false);
			wheelBonus.gameObject.SetActive(true);
			labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus() + "%";
			var tweenScale = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
			tweenScale.method = UITweener.Method.EaseIn;
			tweenScale.eventReceiver = gameObject;
			tweenScale.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
		}
	}

	void OnShowWheelBonusFinished()
	{
		// Passing true includes inactive lines, so every built line animates.
		var lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i].AnimateBonus();
		}
	}

	void InitCosts(string sku)
	{
		var lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for (int i = 0; i < lines.Length; i++)
		{
			// Destroy only takes effect at the end of the frame, so each old line is deactivated
			// first to hide it at once.
			lines[i].gameObject.SetActive(false);
			Destroy(lines[i].gameObject);
        }
        var dict = World.priceManager.GetPriceByType(Price.EPriceType.gems);
        int index = 0;
        foreach (KeyValuePair<string, Price> pair in dict)
        {
            var _go = Instantiate(blankLine.gameObject) as GameObject;
            _go.SetActive(true);
            _go.transform.parent = gridCosts.transform;
            _go.transform.localScale = Vector3.one;
            _go.transform.localPosition = Vector3.zero;
            // Names count down: index 0 gives "price_20" and index 11 gives "price_09".
            _go.name = "price_" + (20 - index).ToString().PadLeft(2, '0');
            var _line = _go.GetComponent<BuyGemsWindowLine>();
            _line.Init(pair.Value, pair.Key);
            index++;
        }
        gridCosts.repositionNow = true;
    }

    private void InitCosts_WP8()
    {
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].gameObject.SetActive(false);
			Destroy (lines [i].gameObject);
        }
        var dict = World.priceManager.GetPriceByType(Price.EPriceType.gems);
        int index = 0;
        foreach (KeyValuePair<string, Price> pair in dict)
        {
            var _go = Instantiate(blankLine.gameObject) as GameObject;
            _go.SetActive(true);
            _go.transform.parent = gridCosts.transform;
            _go.transform.localScale = Vector3.one;
            _go.transform.localPosition = Vector3.zero;
            _go.name = "price_" + (20 - index).ToString().PadLeft(2, '0');
            var _line = _go.GetComponent<BuyGemsWindowLine>();
            _line.Init_WP8(pair.Value, pair.Key);
            index++;
        }
        gridCosts.repositionNow = true;
    }

    void OnDestroy()
	{
		// Detaches from the static purchase event, which would otherwise keep calling this
		// destroyed window.
		Player.onPurchase -= InitCosts;
	}
}
