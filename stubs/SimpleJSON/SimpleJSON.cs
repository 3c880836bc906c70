// Stand-in for the SimpleJSON library: JSON.Parse gives a JSONNode tree read by System.Text.Json.
// As in SimpleJSON, a node turns into its plain value as a string (numbers and booleans as their
// text), ToString() gives the node as JSON (a string quoted), a missing key or index gives a node
// that equals null, and an object can also be read by position.
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			JsonNode root = JsonNode.Parse(aJSON.TrimStart('\uFEFF'));
			return new JSONNode(root);
		}
	}

	public class JSONNode
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly JsonNode node; // null: a missing entry or a JSON null

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		bool IsNull { get { return node == null; } }

		public JSONNode this[string aKey]
		{
			get
			{
				JsonObject obj = node as JsonObject;
				JsonNode child;
				if (obj != null && obj.TryGetPropertyValue(aKey, out child)) return new JSONNode(child);
				return new JSONNode(null);
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (node is JsonArray arr && aIndex >= 0 && aIndex < arr.Count) return new JSONNode(arr[aIndex]);
				if (node is JsonObject obj && aIndex >= 0 && aIndex < obj.Count) return new JSONNode(obj.ElementAt(aIndex).Value);
				return new JSONNode(null);
			}
		}

		public int Count
		{
			get
			{
				if (node is JsonArray arr) return arr.Count;
				if (node is JsonObject obj) return obj.Count;
				return 0;
			}
		}

		// The plain text of a string, number or boolean; empty for objects and arrays.
		public string Value
		{
			get
			{
				if (node is JsonValue v)
				{
					JsonElement e = v.GetValue<JsonElement>();
					return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
				}
				return string.Empty;
			}
		}

		public override string ToString()
		{
			return IsNull ? "null" : node.ToJsonString(Options);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool aNull = ReferenceEquals(a, null) || a.IsNull;
			bool bNull = ReferenceEquals(b, null) || (b is JSONNode n && n.IsNull);
			if (aNull || bNull) return aNull && bNull;
			return b is JSONNode other && ReferenceEquals(a.node, other.node);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return IsNull ? 0 : node.GetHashCode();
		}
	}
}
