// Stand-in for Unity's AndroidJavaObject: there is no Android here, so each call prints "[android] ..." and returns a default.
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

		// Used by AndroidJavaClass, which prints nothing on creation.
		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

		public void Call(string methodName, params object[] args) { Print(className + "." + methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Print(className + "." + methodName, args); return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { Print(className + "." + methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Print(className + "." + fieldName, null); return default(T); }

		public override string ToString() { return className; }

		static void Print(string what, object[] args)
		{
			Console.WriteLine("[android] " + what + (args == null ? "" : "(" + string.Join(", ", Array.ConvertAll(args, Format)) + ")"));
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
