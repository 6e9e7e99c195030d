// Stand-in for MiniJSON (outside Unity script, not rebuilt): JSON text to and from Hashtable/ArrayList trees, handing on to Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
	public static string jsonEncode(object json)
	{
		return JsonConvert.SerializeObject(json);
	}

	// Objects become Hashtable, arrays ArrayList, numbers double; null for text that is not JSON.
	public static object jsonDecode(string json)
	{
		try { return Convert(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })); }
		catch (JsonException) { return null; }
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty p in ((JObject)token).Properties()) table[p.Name] = Convert(p.Value);
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken t in (JArray)token) list.Add(Convert(t));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.Value<double>();
			default:
				return ((JValue)token).Value;
		}
	}
}
