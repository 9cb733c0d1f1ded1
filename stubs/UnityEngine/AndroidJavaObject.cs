// Stand-in for Unity's AndroidJavaObject: there is no Android here, so each call prints "[android] ..."; a result that is a Java object
// comes back as an AndroidJavaObject that prints as the call it came from, other results as their defaults.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Print("new " + className, args);
		}

		// Used by AndroidJavaClass and for results, which print nothing on creation.
		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

		public void Call(string methodName, params object[] args) { Print(className + "." + methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Print(className + "." + methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Print(className + "." + methodName, args)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(Print(className + "." + fieldName, null)); }

		public override string ToString() { return className; }

		static T Result<T>(string call)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call, true) : default(T);
		}

		static string Print(string what, object[] args)
		{
			string call = what + (args == null ? "" : "(" + string.Join(", ", Array.ConvertAll(args, Format)) + ")");
			Console.WriteLine("[android] " + call);
			return call;
		}

		static string Format(object value)
		{
			if (value == null) return "null";
			if (value is string) return "\"" + value + "\"";
			if (value is bool) return (bool)value ? "true" : "false";
			return value.ToString();
		}
	}
}
