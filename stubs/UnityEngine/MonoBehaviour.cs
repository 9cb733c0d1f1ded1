// Stand-in for Unity's MonoBehaviour: a scripted component whose message methods (Awake, Start, Update, ...) are found by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		public bool useGUILayout = true;

		// Calls this component's method of that name (any visibility, declared on its class or a base), if it has one.
		internal void CallMessage(string methodName, params object[] args)
		{
			MethodInfo method = FindMethod(GetType(), methodName, args.Length);
			if (method == null) return;
			try { method.Invoke(this, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal bool HasMessage(string methodName)
		{
			return FindMethod(GetType(), methodName, 0) != null;
		}

		static MethodInfo FindMethod(Type type, string methodName, int argCount)
		{
			string key = type.AssemblyQualifiedName + ":" + methodName + ":" + argCount;
			MethodInfo found;
			lock (_methods)
			{
				if (_methods.TryGetValue(key, out found)) return found;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length == argCount && !m.IsAbstract) { found = m; break; }
					}
				}
				_methods[key] = found;
			}
			return found;
		}

		public void print(object message) { Debug.Log(message); }
	}
}
