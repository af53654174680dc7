// Stand-in for OpenIAB's small OnePF types the game names: Options (what init is given), its two enums,
// the store name constant of OpenIAB_Android, Purchase and Inventory.
using System.Collections.Generic;

namespace OnePF
{
	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		/// <summary>Public key by store name.</summary>
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	/// <summary>A paid purchase, as purchaseSucceededEvent would carry it.</summary>
	public class Purchase
	{
		public string Sku { get; set; }
	}

	/// <summary>The store's inventory; the game only stores and logs it.</summary>
	public class Inventory
	{
	}
}
