// Stand-in for Unity's MonoBehaviour: a scripted component whose message methods (Awake, Start, Update, ...) are found by name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		// Calls this component's method of that name (any visibility), if it has one.
		internal void CallMessage(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray(args), null);
			if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
