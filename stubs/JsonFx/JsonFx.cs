// Stand-in for JsonFx.Json (JSON reader/writer library), not rebuilt: hands on to Newtonsoft.Json.
using System;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		// Public fields and properties by name; unknown keys ignored, missing keys keep the default,
		// a list or array in the JSON replaces the one the object was made with.
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			MissingMemberHandling = MissingMemberHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ContractResolver = new Resolver(),
			Converters = { new NumberConverter() },
		};

		public static T Deserialize<T>(string value)
		{
			if (value == null)
				return default(T);
			// Replies keep the cipher's zero padding at the end.
			value = value.TrimEnd('\0', ' ', '\r', '\n', '\t');
			if (value.Length == 0)
				return default(T);
			return JsonConvert.DeserializeObject<T>(value, Settings);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.None, JsonReader.Settings);
		}
	}

	// JsonFx writes read/write members only: a get-only property is not written.
	class Resolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (info != null && (!info.CanWrite || info.GetSetMethod() == null))
				property.ShouldSerialize = o => false;
			return property;
		}
	}

	// JsonFx coerces numbers: a decimal, a numeric string, a bool or null into an integer field.
	class NumberConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type type)
		{
			return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(float) || type == typeof(double);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type type, object existing, JsonSerializer serializer)
		{
			object v = reader.Value;
			if (v == null || (v is string && ((string)v).Trim().Length == 0))
				return Activator.CreateInstance(type);
			if (v is string)
				v = decimal.Parse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture);
			return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
