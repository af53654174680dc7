using System.Collections.Generic;

/// <summary>
/// The shop's packs by sku: coin packs and gem packs (the buy windows list them) and one pack
/// each of extra wild, bonus and scatter spins (the extra shop buys them by these skus).
/// </summary>
public class PriceManager
{
	/// <summary>
	/// Currency sign put before a cost.
	/// </summary>
	public string currency_sign = "$";

	public Dictionary<string, Price> price = new Dictionary<string, Price>();

	public PriceManager()
	{
		price.Add("coins_1", new Price(Price.EPriceType.coins, 5000, 0.99f, 0));
		price.Add("coins_2", new Price(Price.EPriceType.coins, 25000, 4.99f, 10));
		price.Add("coins_3", new Price(Price.EPriceType.coins, 50000, 9.99f, 20) { isMostPopular = true });
		price.Add("coins_4", new Price(Price.EPriceType.coins, 100000, 19.99f, 30));
		price.Add("coins_5", new Price(Price.EPriceType.coins, 250000, 49.99f, 50));
		price.Add("coins_6", new Price(Price.EPriceType.coins, 500000, 99.99f, 100) { isBestValue = true });

		price.Add("gems_1", new Price(Price.EPriceType.gems, 10, 0.99f, 0));
		price.Add("gems_2", new Price(Price.EPriceType.gems, 50, 4.99f, 10));
		price.Add("gems_3", new Price(Price.EPriceType.gems, 100, 9.99f, 20) { isMostPopular = true });
		price.Add("gems_4", new Price(Price.EPriceType.gems, 200, 19.99f, 30));
		price.Add("gems_5", new Price(Price.EPriceType.gems, 500, 49.99f, 50));
		price.Add("gems_6", new Price(Price.EPriceType.gems, 1000, 99.99f, 100) { isBestValue = true });

		price.Add("wild", new Price(Price.EPriceType.wild, 50, 0.99f, 0));
		price.Add("bonus", new Price(Price.EPriceType.bonus, 50, 0.99f, 0));
		price.Add("scatter", new Price(Price.EPriceType.scatter, 50, 0.99f, 0));
	}

	/// <summary>
	/// The packs of one type, in the order above.
	/// </summary>
	public Dictionary<string, Price> GetPriceByType(Price.EPriceType type)
	{
		Dictionary<string, Price> prices = new Dictionary<string, Price>();
		foreach(KeyValuePair<string, Price> pair in price) {
			if(pair.Value.type == type) {
				prices.Add(pair.Key, pair.Value);
			}
		}
		return prices;
	}
}
