// Stand-in for Unity's AndroidJavaObject: there is no Android here, so each call prints "[android] ..." and returns a default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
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
		public void CallStatic(string methodName, params object[] args) { Print(className + "." + methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Print(className + "." + methodName, args); return default(T); }
		public T Get<T>(string fieldName) { Print(className + "." + fieldName, null); return default(T); }
		public T GetStatic<T>(string fieldName) { Print(className + "." + fieldName, null); return default(T); }
		public void Set<T>(string fieldName, T value) { Print(className + "." + fieldName + " = " + Format(value), null); }
		public void SetStatic<T>(string fieldName, T value) { Print(className + "." + fieldName + " = " + Format(value), null); }

		public void Dispose() { }

		public override string ToString() { return className; }

		static void Print(string what, object[] args)
		{
			if (args == null) { Console.WriteLine("[android] " + what); return; }
			List<string> parts = new List<string>();
			foreach (object arg in args) parts.Add(Format(arg));
			Console.WriteLine("[android] " + what + "(" + string.Join(", ", parts) + ")");
		}

		static string Format(object value)
		{
			if (value == null) return "null";
			if (value is string) return "\"" + value + "\"";
			if (value is bool) return (bool)value ? "true" : "false";
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
