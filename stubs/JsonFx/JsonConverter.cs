// Stand-in for JsonFx's JsonConverter: a custom converter writes its type as a JSON object and reads it back.
using System;
using System.Collections.Generic;

namespace JsonFx.Json
{
	public abstract class JsonConverter
	{
		public abstract bool CanConvert(Type t);

		// The returned dictionary is written as a JSON object.
		public abstract Dictionary<string, object> WriteJson(Type type, object value);

		// The object read back holds plain values: string, bool, null, long (whole numbers) or double.
		public abstract object ReadJson(Type type, Dictionary<string, object> value);
	}
}
