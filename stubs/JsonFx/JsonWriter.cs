// Stand-in for JsonFx's JsonWriter: writes an object's public fields and properties as JSON through Newtonsoft.Json.
using System.Text;
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		private StringBuilder _output;
		private JsonWriterSettings _settings;

		public JsonWriter(StringBuilder output, JsonWriterSettings settings)
		{
			_output = output;
			_settings = settings;
		}

		public static string Serialize(object value)
		{
			StringBuilder output = new StringBuilder();
			new JsonWriter(output, null).Write(value);
			return output.ToString();
		}

		public void Write(object value)
		{
			_output.Append(JsonConvert.SerializeObject(value, JsonSerialization.Settings(_settings == null ? null : _settings.converters)));
		}
	}
}
