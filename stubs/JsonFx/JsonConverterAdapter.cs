// Part of the JsonFx stand-in: hands a JsonFx JsonConverter to Newtonsoft.Json, which does the real work.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	internal class JsonConverterAdapter : Newtonsoft.Json.JsonConverter
	{
		private JsonConverter _converter;

		public JsonConverterAdapter(JsonConverter converter)
		{
			_converter = converter;
		}

		public override bool CanConvert(Type objectType)
		{
			return _converter.CanConvert(objectType);
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, _converter.WriteJson(value.GetType(), value));
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
			{
				return existingValue;
			}
			// Each property's raw JValue value, a string, bool, null, long or double, goes to the
			// JsonFx converter.
			return _converter.ReadJson(objectType, JObject.Load(reader).Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value));
		}
	}
}
