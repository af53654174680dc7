/*
 * One row of the coin purchase list. Init or Init_WP8 keeps the Price and its sku, writes the
 * count, percent, total and cost labels, and decorates the row when the price is marked best value
 * or most popular. The decoration swaps the background sprite and adds a star and two caption
 * labels as new child widgets. AnimateBonus tweens the percent from its base to its boosted value,
 * redrawing total and percent on each step. on_button_buy uses the sku saved by Init, so one of
 * the Init methods has to come first.
 */
using UnityEngine;

public class BuyWindowLine : MonoBehaviour 
{
	public UILabel labelCoins;
	public UILabel labelPercent;
	public UILabel labelTotal;
	public UILabel labelCost;
	public UISprite spriteCoin;
	public UISprite spriteBg;
	public UIButton buttonBuy;
		
	/// <summary>
	/// Sku used both as the purchase id and as the key into formatted_prices; stays null until Init
	/// or Init_WP8 is called.
	/// </summary>
	string pack_name;
	Price price;

	public void Init( Price price, string pack_name ) 
	{
		this.price		= price;
		this.pack_name  = pack_name;
		
		labelCoins.text		= to_triade_string( price.count );
		labelPercent.text	= price.GetPercentText( false );
		labelTotal.text		= "=       " + to_triade_string( price.GetTotal( false ) );
		labelCost.text      = GameConfData.Instance.m_priceManager.currency_sign + price.cost;
		// When both flags are set, both setters run and stack their widgets in the same spots, and
		// the most-popular background replaces the best-value one.
		if( price.isBestValue ) 
		{
			SetBestValue();
		}
		if( price.isMostPopular ) 
		{
			SetMostPopular();
		}
	}
	
	public void AnimateBonus() 
	{
		int percent = price.GetPercent( false );
		int bonus_percent = price.GetPercent( true );        
	        
		// One second from GetPercent(false) to GetPercent(true). The callback is found by the
		// string in functionName, so that string must match UpdateCoinsAndBonusPercentLabel
		// exactly.
		TweenValueInt tween = TweenValueInt.Begin( this.gameObject, 1f, percent, bonus_percent );
		tween.eventReceiver = this.gameObject;
		tween.target = this.transform;
		tween.functionName = "UpdateCoinsAndBonusPercentLabel";
	}
	
	void UpdateCoinsAndBonusPercentLabel( int value )
    {
		// The bonus part is truncated before adding. For example, count 2000 at value 15 gives
		// 300, shown as 2,300, and count 333 at 10 gives 33.3, cut to 33, so 366.
		labelTotal.text	        =  "=       " + to_triade_string( price.count + (int)( price.count / 100f * value )   );  
		labelPercent.text		=  "+" + value.ToString() + "%";
    }
	
	public void Init_WP8( Price price, string pack_name ) 
	{
		this.price		= price;
		this.pack_name  = pack_name;
		
		labelCoins.text		= to_triade_string( price.count );
		labelPercent.text	= price.GetPercentText( false);
		labelTotal.text		= "=       " + to_triade_string( price.GetTotal( false ) );
		labelCost.text      = GameConfData.Instance.m_priceManager.currency_sign + price.cost;
		// The store's localized price overrides the currency sign plus cost text when this sku has one.
		if( OpenIABSlots.formatted_prices.ContainsKey( pack_name ) ) 
		{
			labelCost.text = OpenIABSlots.formatted_prices[ pack_name ];
		}
		if( price.isBestValue ) 
		{
			SetBestValue();
		}
		if( price.isMostPopular ) 
		{
			SetMostPopular();
		}
	}
	
	public void SetMostPopular() 
	{
		spriteBg.spriteName = "win_tab_pur";
		spriteBg.SetDimensions( 1000, 60 );
		spriteBg.transform.localPosition = new Vector3( -34, 0, 0 );
		
		UISprite sprite_star = NGUITools.AddWidget<UISprite>( this.gameObject );
		sprite_star.transform.localPosition = new Vector3( -548, 10, 0 );
		// The star sits under the captions, at depth 3 against 4, and reuses the coin sprite's
		// atlas so star_v must exist in that atlas.
		sprite_star.depth = 3;
		sprite_star.atlas = spriteCoin.atlas;
		sprite_star.spriteName = "star_v";
		sprite_star.MakePixelPerfect();
		
		UILabel label_star = NGUITools.AddWidget<UILabel>( this.gameObject );
		label_star.transform.localPosition = new Vector3( -465, 12, 0 );
		label_star.fontSize = 32;
		label_star.depth = 4;
		label_star.bitmapFont = labelCoins.bitmapFont;
		label_star.text = "MOST";
		label_star.effectStyle = UILabel.Effect.Outline;
		label_star.overflowMethod = UILabel.Overflow.ResizeFreely;
		
		UILabel label_value = NGUITools.AddWidget<UILabel>( this.gameObject );
		label_value.transform.localPosition = new Vector3( -465, -12, 0 );
		label_value.fontSize = 32;
		label_value.depth = 4;
		label_value.bitmapFont = labelCoins.bitmapFont;
		label_value.text = "POPULAR";
		label_value.effectStyle = UILabel.Effect.Outline;
		label_value.overflowMethod = UILabel.Overflow.ResizeFreely;
	}
	
	public void SetBestValue() 
	{
		spriteBg.spriteName = "win_tab_red";
		spriteBg.SetDimensions( 1000, 60 );
		spriteBg.transform.localPosition = new Vector3( -34, 0, 0 );
		
		UISprite sprite_star = NGUITools.AddWidget<UISprite>( this.gameObject );
		sprite_star.transform.localPosition = new Vector3( -548, 10, 0 );
		sprite_star.depth = 3;
		sprite_star.atlas = spriteCoin.atlas;
		sprite_star.spriteName = "star_v";
		sprite_star.MakePixelPerfect();
		
		UILabel label_star = NGUITools.AddWidget<UILabel>( this.gameObject );
		label_star.transform.localPosition = new Vector3( -465, 12, 0 );
		label_star.fontSize = 32;
		label_star.depth = 4;
		label_star.bitmapFont = labelCoins.bitmapFont;
		label_star.text = "BEST";
		label_star.effectStyle = UILabel.Effect.Outline;
		label_star.overflowMethod = UILabel.Overflow.ResizeFreely;
		
		UILabel label_value = NGUITools.AddWidget<UILabel>( this.gameObject );
		label_value.transform.localPosition = new Vector3( -465, -12, 0 );
		label_value.fontSize = 32;
		label_value.depth = 4;
		label_value.bitmapFont = labelCoins.bitmapFont;
		label_value.text = "VALUE";
		label_value.effectStyle = UILabel.Effect.Outline;
		label_value.overflowMethod = UILabel.Overflow.ResizeFreely;
	}
	
	string to_triade_string( int coins ) 
	{
		// Pads on the left to 12 characters and groups thousands by the current culture. For
		// example, 25000 shows as six spaces and then 25,000 under an English culture.
		return string.Format( "{0,12:N0}", coins );
	}
	
	void on_button_buy() 
	{
		OpenIABSlots.purchaseProduct( pack_name );
		
	}
}
