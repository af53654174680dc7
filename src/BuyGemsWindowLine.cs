/*
 * One row of the gem purchase list. Init or Init_WP8 stores a Price and its sku and fills the
 * count, percent, total and cost labels. When the price is flagged best value or most popular, the
 * row also gets a coloured background plus a star and two caption widgets. AnimateBonus later
 * counts the shown percent up from the base value to the boosted one, and each step rewrites the
 * total and percent labels. on_button_buy hands the stored sku to OpenIABSlots.purchaseProduct, so
 * one of the Init methods must run before the button is used.
 */
using UnityEngine;

public class BuyGemsWindowLine : MonoBehaviour 
{
	public UILabel labelCoins;
	public UILabel labelPercent;
	public UILabel labelTotal;
	public UILabel labelCost;
	public UISprite spriteCoin;
	public UISprite spriteBg;
	public UIButton buttonBuy;
	
	/// <summary>
	/// Sku key from the price table. It is sent to the store on purchase and looked up in
	/// formatted_prices by Init_WP8; it is null until an Init method runs.
	/// </summary>
	string pack_name;
	Price price;
	
	public void Init( Price price, string pack_name ) 
	{
		this.price		= price;
		this.pack_name  = pack_name;
		
		labelCoins.text		= to_triade_string( price.count );
		labelPercent.text	= price.GetPercentText( false );
		labelTotal.text		= "=        " + to_triade_string( price.GetTotal( false ) );
		labelCost.text      = GameConfData.Instance.m_priceManager.currency_sign + price.cost;
		// Both flags may be true. Each setter then adds its own star and captions at the same
		// positions, and SetMostPopular runs second, so its background sprite is the one left.
		if( price.isBestValue ) 
		{
			SetBestValue();
		}
		if( price.isMostPopular ) 
		{
			SetMostPopular();
		}
	}
	
	public void Init_WP8( Price price, string pack_name ) 
	{
		this.price		= price;
		this.pack_name  = pack_name;
		
		labelCoins.text		= to_triade_string( price.count );
		labelPercent.text	= price.GetPercentText( false);
		labelTotal.text		= "=        " + to_triade_string( price.GetTotal( false ) );
		labelCost.text      = GameConfData.Instance.m_priceManager.currency_sign + price.cost;
		// The store-formatted price, when present for this sku, replaces the currency sign plus
		// cost text set just above.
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


	public void AnimateBonus() 
	{
		int percent = price.GetPercent( false );
		int bonus_percent = price.GetPercent( true );        
	        
		// Tweens from the percent without the extra bonus to the percent with it over one second.
		// functionName is only a string, so renaming UpdateCoinsAndBonusPercentLabel means
		// changing it here too.
		TweenValueInt tween = TweenValueInt.Begin( this.gameObject, 1f, percent, bonus_percent );
		tween.eventReceiver = this.gameObject;
		tween.target = this.transform;
		tween.functionName = "UpdateCoinsAndBonusPercentLabel";
	}
	
	void UpdateCoinsAndBonusPercentLabel( int value )
    {
		// Total is count plus value percent of count, truncated. For example, count 1000 at value
		// 25 gives 1000 + 250 = 1250, and count 999 at 15 gives 149.85, cut to 149, so 1148.
		labelTotal.text	        =  "=       " + to_triade_string( price.count + (int)( price.count / 100f * value )   );  
		labelPercent.text		=  "+" + value.ToString() + "%";
    }
	
	public void SetMostPopular() 
	{
		spriteBg.spriteName = "win_tab_pur";
		spriteBg.SetDimensions( 1000, 60 );
		spriteBg.transform.localPosition = new Vector3( -34, 0, 0 );
		
		UISprite sprite_star = NGUITools.AddWidget<UISprite>( this.gameObject );
		sprite_star.transform.localPosition = new Vector3( -548, 10, 0 );
		// Depth 3 for the star and 4 for the captions keeps the text drawn over it. The atlas and
		// font are borrowed from the row's coin sprite and count label so the new widgets use the
		// same assets.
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
		// Right-aligns in a 12-character field with culture group separators. Under an English
		// culture, 1500000 becomes three spaces followed by 1,500,000.
		return string.Format( "{0,12:N0}", coins );
	}
	
	void on_button_buy() 
	{
		OpenIABSlots.purchaseProduct( pack_name );
		
	}
}
