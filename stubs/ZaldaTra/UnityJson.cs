// Stand-in for the platform SDK's JSON helpers (UnityJson: a LitJson writer and a small JSON tree), not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityJson
{
	public interface IJsonWrapper
	{
	}

	// Hands on to LitJson's writer.
	public class JsonWriter
	{
		LitJson.JsonWriter writer;

		public JsonWriter(StringBuilder builder)
		{
			writer = new LitJson.JsonWriter(builder);
		}

		public void WriteObjectStart() { writer.WriteObjectStart(); }
		public void WriteObjectEnd() { writer.WriteObjectEnd(); }
		public void WritePropertyName(string name) { writer.WritePropertyName(name); }
		public void Write(bool value) { writer.Write(value); }
		public void Write(int value) { writer.Write(value); }
		public void Write(string value) { writer.Write(value); }
		public void Write(object value) { LitJson.JsonMapper.ToJson(value, writer); }
	}

	// A JSON value; a key or index that is absent reads as a blank node (null string, 0).
	public class JSONNode
	{
		public virtual string Value { get { return null; } }

		public virtual JSONNode this[string key]
		{
			get { return new JSONNode(); }
			set { }
		}

		public virtual void Add(JSONNode node)
		{
		}

		public int AsInt
		{
			get
			{
				double result;
				double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
				return (int)result;
			}
		}

		public override string ToString() { return "null"; }

		public static implicit operator string(JSONNode node) { return (object)node == null ? null : node.Value; }
		public static implicit operator JSONNode(string value) { return new JSONData(value, true); }

		internal static JSONNode From(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				JSONClass obj = new JSONClass();
				foreach (JProperty property in ((JObject)token).Properties())
					obj[property.Name] = From(property.Value);
				return obj;
			case JTokenType.Array:
				JSONArray array = new JSONArray();
				foreach (JToken item in (JArray)token)
					array.Add(From(item));
				return array;
			case JTokenType.Null:
				return new JSONNode();
			case JTokenType.String:
				return new JSONData((string)token, true);
			default:
				return new JSONData(token.ToString(Newtonsoft.Json.Formatting.None), false);
			}
		}
	}

	public class JSONData : JSONNode
	{
		string value;
		bool quoted;

		public JSONData(string value, bool quoted)
		{
			this.value = value;
			this.quoted = quoted;
		}

		public override string Value { get { return value; } }

		public override string ToString()
		{
			return quoted ? Newtonsoft.Json.JsonConvert.ToString(value) : value;
		}
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return members.TryGetValue(key, out node) ? node : new JSONNode();
			}
			set { members[key] = value; }
		}

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, JSONNode> member in members)
				parts.Add(Newtonsoft.Json.JsonConvert.ToString(member.Key) + ":" + member.Value.ToString());
			return "{" + string.Join(",", parts) + "}";
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		List<JSONNode> items = new List<JSONNode>();

		public override void Add(JSONNode node)
		{
			items.Add(node);
		}

		public IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }

		public override string ToString()
		{
			return "[" + string.Join(",", items) + "]";
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return JSONNode.From(JToken.Parse(text));
		}
	}

	// The SDK's reader of its own callback messages: top-level keys of one JSON object.
	public class ZaldaTraJSONUtil
	{
		public string jsonString { get; set; }

		JSONNode root = new JSONNode();

		public void makeReader()
		{
			root = JSON.Parse(jsonString);
		}

		public string GetVal(string key)
		{
			return root[key].Value;
		}

		public JSONNode GetValJsonNode(string key)
		{
			return root[key];
		}
	}
}
