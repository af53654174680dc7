/*
 * Shows the player's extra scatter, wild and bonus counts and refreshes all three labels whenever
 * Player.onExtraMarksCountChanged fires. OnUpdatePrices can fill price labels from the store's
 * formatted prices by matching text in each sku.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Reflection.Obfuscation(Exclude=true)]
public class ExtraMarkCountWndController : MonoBehaviour {
	public UILabel labelScatterCount;
	public UILabel labelWildCount;
	public UILabel labelBonusCount;
	
    [SerializeField]
	private UILabel [] m_Prices;
	
	/// <summary>
	/// Checks run in the order scatter, wild, bonus, so the first match wins. A sku containing
	/// bonus_x returns -1 and gets no label.
	/// </summary>
	private int GetIndexByProduct( string product ) 
	{
		if( product.Contains( "scatter" ) ) 
		{
			return 2;
		}
		if( product.Contains( "wild" ) ) 
		{
			return 1;
		}
		if( product.Contains( "bonus" ) && !product.Contains( "bonus_x" ) ) 
		{
			return 0;
		}
		
		return -1;
	}
	
	private IEnumerator InitPrices() 
	{
		yield return 0;
	}
	
	private void OnUpdatePrices( object sender, System.EventArgs e ) 
	{
		
		foreach( KeyValuePair<string,string> pair in OpenIABSlots.formatted_prices ) 
		{
			int ind = GetIndexByProduct( pair.Key );
			if( ind != -1 ) 
			{
				// m_Prices needs at least three entries, indexed 0 bonus, 1 wild and 2 scatter.
				m_Prices[ind].text = pair.Value;
			}
		}
	}

	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		Player.onExtraMarksCountChanged += UpdateLabels;
		// The arguments are ignored, since UpdateLabels reads every count straight from
		// World.player.
		UpdateLabels( EExtraMarkType.mark, 0 );
	}
	
	void UpdateLabels( EExtraMarkType markType,  int count ) 
	{
		labelScatterCount.text 	= World.player.get_extra_scatter_count().ToString();
		labelWildCount.text 	= World.player.get_extra_wild_count().ToString();
		labelBonusCount.text 	= World.player.get_extra_bonus_count().ToString();
	}
	
	
	
	void OnDestroy() 
	{
		// The event is static, so the handler is removed to stop calls after destruction.
		Player.onExtraMarksCountChanged -= UpdateLabels;
	}
}
