/// <summary>
/// One pack of the shop: what it gives (count of coins, gems or extra-mark spins), what it costs,
/// and the extra percent of coins or gems it adds, to which the wheel's purchase bonus is added.
/// </summary>
public class Price
{
	public enum EPriceType
	{
		coins,
		gems,
		wild,
		bonus,
		scatter
	}

	public EPriceType type;
	public int count;
	public float cost;
	public int percent;
	public bool isBestValue;
	public bool isMostPopular;

	public Price(EPriceType type, int count, float cost, int percent)
	{
		this.type = type;
		this.count = count;
		this.cost = cost;
		this.percent = percent;
	}

	public int GetPercent(bool withBonus)
	{
		return withBonus ? percent + World.player.get_wheel_purchase_bonus() : percent;
	}

	public string GetPercentText(bool withBonus)
	{
		return "+" + GetPercent(withBonus).ToString() + "%";
	}

	/// <summary>
	/// Count plus its percent, truncated as the shop rows show it: 25000 at +20% gives 30000.
	/// </summary>
	public int GetTotal(bool withBonus)
	{
		return count + (int)(count / 100f * GetPercent(withBonus));
	}
}
