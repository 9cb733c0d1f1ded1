// Stand-in for JsonFx's JsonReader: reads JSON into objects (public fields and properties) through Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		private string _input;
		private JsonReaderSettings _settings;

		public JsonReader(string input, JsonReaderSettings settings)
		{
			_input = input;
			_settings = settings;
		}

		public static T Deserialize<T>(string value)
		{
			return new JsonReader(value, null).Deserialize<T>();
		}

		public T Deserialize<T>()
		{
			return JsonConvert.DeserializeObject<T>(_input, JsonSerialization.Settings(_settings == null ? null : _settings.converters));
		}
	}
}
