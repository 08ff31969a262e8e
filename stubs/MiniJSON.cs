// Stand-in for MiniJSON as Fabric ships it: JSON text to dictionaries, lists, long, double, string, bool
// and null, through System.Text.Json; null for text that is not JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Fabric.Internal.ThirdParty.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				return ToObject(JsonDocument.Parse(json).RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(property => property.Name, property => ToObject(property.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(ToObject).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.TryGetInt64(out long number) ? number : (object)element.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				default:
					return null;
			}
		}
	}
}
