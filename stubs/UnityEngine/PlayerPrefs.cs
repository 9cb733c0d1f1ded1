// Stand-in for Unity's PlayerPrefs: keys kept in the file PlayerPrefs.txt in the working folder, read at first use, written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		// key -> value (int or string); file lines are "key<TAB>type<TAB>value" with \ \t \n \r escaped.
		static Dictionary<string, object> _values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null) Read();
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key)
		{
			object value;
			Values.TryGetValue(key, out value);
			return value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			Values.TryGetValue(key, out value);
			return value as string ?? "";
		}

		/// <summary>
		/// Each change rewrites the file at once, unlike Unity, which writes to disk on Save or on
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

		public static void DeleteKey(string key) { Values.Remove(key); Save(); }

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : "string";
				text.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(FileName, text.ToString());
		}

		// Forgets what was read, so the next use reads the file again.
		public static void Reload() { _values = null; }

		static void Read()
		{
			_values = new Dictionary<string, object>();
			if (!File.Exists(FileName)) return;
			foreach (string line in File.ReadAllLines(FileName))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]);
				string value = Unescape(parts[2]);
				if (parts[1] == "int") _values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else _values[key] = value;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					result.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else result.Append(c);
			}
			return result.ToString();
		}
	}
}
