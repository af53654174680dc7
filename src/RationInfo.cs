/*
 * Holds a mark's payout multipliers indexed by line depth; GetRation returns 0 for any depth past
 * the table.
 */
using UnityEngine;
using OnePF;

public class RationInfo  {

	public int id;
	
	public int[] ration = new int[0];
	
	public RationInfo(JSON json)
	{
		id = json.ToInt("id");
		ration = json.ToArray<int>("ration");
	}

	public float GetRation(int deep)
	{
		float ret = 0;
		if (deep < ration.Length)
		{
			ret = ration[deep];
		}
		return ret;
	}
}
