// Stand-in for JsonFx's JsonReaderSettings: the converters a JsonReader uses.
using System.Collections.Generic;

namespace JsonFx.Json
{
	public class JsonReaderSettings
	{
		internal List<JsonConverter> converters = new List<JsonConverter>();

		public void AddTypeConverter(JsonConverter converter)
		{
			converters.Add(converter);
		}
	}
}
