// JSON reading stand-in (SimpleJSON): JSON.Parse and node indexing, handed on to System.Text.Json.
// A missing key or index gives a node whose Value is empty.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement element;
		private readonly bool present;

		internal JSONNode(JsonElement element, bool present) { this.element = element; this.present = present; }

		public JSONNode this[string key]
		{
			get
			{
				return present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child)
					? new JSONNode(child, true) : new JSONNode(default, false);
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				return present && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength()
					? new JSONNode(element[index], true) : new JSONNode(default, false);
			}
		}

		/// <summary>The number of elements of an array; 0 for anything else.</summary>
		public int Count
		{
			get { return present && element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
		}

		public string Value
		{
			get
			{
				if (!present || element.ValueKind == JsonValueKind.Null)
					return string.Empty;
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}
