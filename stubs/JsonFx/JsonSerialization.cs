// Part of the JsonFx stand-in: the Newtonsoft.Json settings that make it read and write as JsonFx does.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JsonFx.Json
{
	internal static class JsonSerialization
	{
		public static JsonSerializerSettings Settings(List<JsonConverter> converters)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			// Lists a constructor fills are replaced by the saved ones, not appended to.
			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
			// Date strings stay strings for the converters.
			settings.DateParseHandling = DateParseHandling.None;
			if (converters != null)
			{
				foreach (JsonConverter converter in converters)
				{
					settings.Converters.Add(new JsonConverterAdapter(converter));
				}
			}
			// Enums are written by name, as JsonFx does.
			settings.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
			return settings;
		}
	}
}
