/*
 * Builds the coin price list. Start pulls the template row out of the grid, hides it, hooks
 * InitCosts to Player.onPurchase and does a first fill. Each rebuild destroys the grid's rows and
 * clones the template once per coins-type price. OnWindowShow reveals and scales in the wheel
 * bonus badge when the player has a wheel purchase bonus, then starts the per-row percent
 * animation once that tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyWindowManager : MonoBehaviour 
{
	public UIGrid gridCosts;
	public Transform blankLine;
	public UILabel labelBonusType;
	public UILabel labelBonusPercent;
	public Transform wheelBonus;

	[SerializeField]
	private BuyWindowLine [] lines;

	// Use this for initialization
	void Start () 
	{
		// Keeps the template out of the grid's children, so rebuilds do not destroy it and the
		// grid does not position it.
		blankLine.transform.parent = transform;
		blankLine.gameObject.SetActive(false);
		Player.onPurchase += InitCosts;
		InitCosts(string.Empty);
	}


	void OnWindowShow( ) 
	{
		if( World.player.get_wheel_purchase_bonus() > 0 ) 
		{
			// Off then on re-runs the badge's disable and enable handlers each time the window is
			// shown.
			wheelBonus.gameObject.SetActive(false);
			wheelBonus.gameObject.SetActive(true);
			
			labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";
			
			TweenScale tween = TweenScale.Begin( wheelBonus.gameObject, 0.2f, Vector3.one );
			tween.method = UITweener.Method.EaseIn;
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "OnShowWheelBonusFinished";
			
			SoundManager.PlayFX( "cash" );
		}
	}
	
	void OnShowWheelBonusFinished() 
	{
		BuyWindowLine [] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>( true );
		for( int i = 0; i < lines.Length; ++i ) 
		{
			lines[i].AnimateBonus();
		}
	}
	
	void InitCosts( string sku ) 
	{
		BuyWindowLine [] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>( true );
		for( int i = 0; i < lines.Length; ++i ) 
		{
			// Old rows linger until the end of the frame after Destroy, so they are hidden right
			// away.
			lines[i].gameObject.SetActive( false );
			Destroy( lines[i].gameObject );
		}

		Dictionary <string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType( Price.EPriceType.coins );
		
		int ind = 0;
		
		foreach (KeyValuePair< string, Price > pair in prices) 
		{
			// A clone of the inactive template starts inactive and has to be switched on.
			GameObject line = (GameObject)Instantiate( blankLine.gameObject );
			line.SetActive( true );
			
			line.transform.parent 		= gridCosts.transform;
			line.transform.localScale 	= Vector3.one;
			line.transform.localPosition 	= Vector3.zero;
			// Two-digit names counting down from 20: the first row is price_20 and the fifth is
			// price_16.
			line.name = "price_" + (20-ind).ToString().PadLeft( 2, '0' );
			
			BuyWindowLine line_manager = line.GetComponent< BuyWindowLine >();
			line_manager.Init( pair.Value, pair.Key );
			ind++;
		}

		// Tells the grid to reposition its children on its next update.
		gridCosts.repositionNow = true;
	}
	
	void InitCosts_WP8() 
	{
		// This path destroys the rows in the serialized lines array instead of those found under
		// the grid.
		Debug.Log( "======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count );

		for( int i = 0; i < lines.Length; ++i ) 
		{
			lines[i].gameObject.SetActive( false );
			Destroy( lines[i].gameObject );
		}

		Dictionary <string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType( Price.EPriceType.coins );
		
		int ind = 0;
		
		foreach (KeyValuePair< string, Price> pair in prices) 
		{
			GameObject line = (GameObject)Instantiate( blankLine.gameObject );
			line.SetActive( true );
			
			line.transform.parent 		= gridCosts.transform;
			line.transform.localScale 	= Vector3.one;
			line.transform.localPosition 	= Vector3.zero;
			line.name = "price_" + (20-ind).ToString().PadLeft( 2, '0' );
			
			BuyWindowLine line_manager = line.GetComponent< BuyWindowLine >();
			line_manager.Init_WP8( pair.Value, pair.Key );
			ind++;
		}

		gridCosts.repositionNow = true;
	}
	
	void OnDestroy() 
	{
		// The purchase event is static, so the handler is removed here to stop calls into the
		// destroyed window.
		Player.onPurchase -= InitCosts;
	}
	
	
}
