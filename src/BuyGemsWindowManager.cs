/*
 * Builds the gem price list. Start moves the template row out of the grid, hides it, subscribes
 * InitCosts to Player.onPurchase and fills the grid once, so every purchase rebuilds the rows from
 * the price table. OnWindowShow, when the player holds a wheel purchase bonus, shows and scales in
 * the bonus badge and plays a sound. When that tween ends, every row is told to animate its
 * percent up to the bonus value.
 */
using UnityEngine;
using System.Collections.Generic;


public class BuyGemsWindowManager : MonoBehaviour 
{
	public UIGrid gridCosts;
	public Transform blankLine;
	public UILabel labelBonusType;
	public UILabel labelBonusPercent;
	public Transform wheelBonus;

	[SerializeField]
	private BuyGemsWindowLine [] lines;

	// Use this for initialization
	void Start () 
	{
		// With the template out of the grid, GetComponentsInChildren on the grid never finds and
		// destroys it, and the grid never lays it out.
		blankLine.transform.parent = transform;
		blankLine.gameObject.SetActive(false);
		Player.onPurchase += InitCosts;
		InitCosts(string.Empty);
	}

	void OnWindowShow( ) 
	{
		if( World.player.get_wheel_purchase_bonus() > 0 ) 
		{
			wheelBonus.gameObject.SetActive(false);
			// Switching the badge off and on makes Unity run its disable and enable handlers again
			// on every show.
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
		BuyGemsWindowLine [] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>( true );
		for( int i = 0; i < lines.Length; ++i ) 
		{
			lines[i].AnimateBonus();
		}
	}
	
	void InitCosts( string sku ) 
	{
		BuyGemsWindowLine [] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>( true );
		for( int i = 0; i < lines.Length; ++i ) 
		{
			// Destroy only takes effect at the end of the frame, so the old rows are hidden first
			// to keep them from showing beside the new ones.
			lines[i].gameObject.SetActive( false );
			Destroy( lines[i].gameObject );
		}

		Dictionary <string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType( Price.EPriceType.gems );
		
		int ind = 0;
		
		foreach (KeyValuePair< string, Price > pair in prices) 
		{
			// The template was deactivated in Start and the clone keeps that state, hence the
			// SetActive(true).
			GameObject line = (GameObject)Instantiate( blankLine.gameObject );
			line.SetActive( true );
			
			line.transform.parent 		= gridCosts.transform;
			line.transform.localScale 	= Vector3.one;
			line.transform.localPosition 	= Vector3.zero;
			// Names count down in two digits: ind 0 gives price_20 and ind 11 gives price_09.
			line.name = "price_" + (20-ind).ToString().PadLeft( 2, '0' );
			
			BuyGemsWindowLine line_manager = line.GetComponent< BuyGemsWindowLine >();
			line_manager.Init( pair.Value, pair.Key );
			ind++;
		}

		gridCosts.repositionNow = true;
	}
	
	void InitCosts_WP8() 
	{
		// Unlike InitCosts, this clears the rows held in the serialized lines array rather than
		// searching the grid for them.
		Debug.Log( "======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count );

		for( int i = 0; i < lines.Length; ++i ) 
		{
			lines[i].gameObject.SetActive( false );
			Destroy( lines[i].gameObject );
		}

		Dictionary <string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType( Price.EPriceType.gems );
		
		int ind = 0;
		
		foreach (KeyValuePair< string, Price > pair in prices) 
		{
			GameObject line = (GameObject)Instantiate( blankLine.gameObject );
			line.SetActive( true );
			
			line.transform.parent 		= gridCosts.transform;
			line.transform.localScale 	= Vector3.one;
			line.transform.localPosition 	= Vector3.zero;
			line.name = "price_" + (20-ind).ToString().PadLeft( 2, '0' );
			
			BuyGemsWindowLine line_manager = line.GetComponent< BuyGemsWindowLine >();
			line_manager.Init_WP8( pair.Value, pair.Key );
			ind++;
		}

		gridCosts.repositionNow = true;
	}
	
	void OnDestroy() 
	{
		// Player.onPurchase is static, so without this the destroyed window would still be called
		// on the next purchase.
		Player.onPurchase -= InitCosts;
	}
	
	
}
