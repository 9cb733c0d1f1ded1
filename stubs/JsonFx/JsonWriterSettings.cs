// Stand-in for JsonFx's JsonWriterSettings: the converters a JsonWriter uses.
using System.Collections.Generic;

namespace JsonFx.Json
{
	public class JsonWriterSettings
	{
		internal List<JsonConverter> converters = new List<JsonConverter>();

		public void AddTypeConverter(JsonConverter converter)
		{
			converters.Add(converter);
		}
	}
}
