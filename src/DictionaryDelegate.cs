using System.Collections.Generic;

/// <summary>
/// Hands over a string dictionary, e.g. the store's formatted prices by sku.
/// </summary>
public delegate void DictionaryDelegate(Dictionary<string, string> dict);
