// Stand-in for Unity's Debug: log lines go to standard error as "[log] ...".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("[log] warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[log] error: " + message); }
	}
}
