// Stand-in for OpenIAB's OnePF.JSON, the JSON object the game reads its slot configs and the promo list with:
// it hands the text on to System.Text.Json and offers the reads the game makes. A missing field reads as the default.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace OnePF
{
	public class JSON
	{
		/// <summary>The object's fields by name; the values are System.Text.Json elements.</summary>
		public Dictionary<string, object> fields { get; private set; }

		public JSON(string jsonString) : this(JsonDocument.Parse(jsonString).RootElement.Clone())
		{
		}

		JSON(JsonElement element)
		{
			fields = new Dictionary<string, object>();
			foreach (JsonProperty property in element.EnumerateObject())
				fields[property.Name] = property.Value;
		}

		public string ToString(string fieldName)
		{
			JsonElement value;
			if (!TryGet(fieldName, out value)) return null;
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		public int ToInt(string fieldName)
		{
			JsonElement value;
			return TryGet(fieldName, out value) ? AsInt(value) : 0;
		}

		public float ToFloat(string fieldName)
		{
			JsonElement value;
			if (!TryGet(fieldName, out value)) return 0f;
			return value.ValueKind == JsonValueKind.String
				? float.Parse(value.GetString(), CultureInfo.InvariantCulture)
				: value.GetSingle();
		}

		public bool ToBoolean(string fieldName)
		{
			JsonElement value;
			if (!TryGet(fieldName, out value)) return false;
			return value.ValueKind == JsonValueKind.String ? bool.Parse(value.GetString()) : value.GetBoolean();
		}

		public JSON ToJSON(string fieldName)
		{
			JsonElement value;
			return TryGet(fieldName, out value) ? new JSON(value) : null;
		}

		/// <summary>An array field as int[] or JSON[] (the two element types the game reads).</summary>
		public T[] ToArray<T>(string fieldName)
		{
			List<T> items = new List<T>();
			JsonElement value;
			if (TryGet(fieldName, out value))
				foreach (JsonElement item in value.EnumerateArray())
					items.Add((T)(typeof(T) == typeof(JSON) ? (object)new JSON(item) : AsInt(item)));
			return items.ToArray();
		}

		bool TryGet(string fieldName, out JsonElement value)
		{
			object found;
			bool has = fields.TryGetValue(fieldName, out found) && found is JsonElement;
			value = has ? (JsonElement)found : default(JsonElement);
			return has;
		}

		static int AsInt(JsonElement value)
		{
			if (value.ValueKind == JsonValueKind.String)
				return int.Parse(value.GetString(), CultureInfo.InvariantCulture);
			int whole;
			return value.TryGetInt32(out whole) ? whole : (int)value.GetDouble();
		}
	}
}
