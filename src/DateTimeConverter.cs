using System;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Saves a DateTime as a JSON object holding its ticks, so it reads back exactly.
/// </summary>
public class DateTimeConverter : JsonConverter
{
	private const string _ticksKey = "Ticks";

	public override bool CanConvert(Type t)
	{
		return t == typeof(DateTime);
	}

	public override Dictionary<string, object> WriteJson(Type type, object value)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		result[_ticksKey] = ((DateTime)value).Ticks;
		return result;
	}

	public override object ReadJson(Type type, Dictionary<string, object> value)
	{
		return new DateTime(Convert.ToInt64(value[_ticksKey]));
	}
}
