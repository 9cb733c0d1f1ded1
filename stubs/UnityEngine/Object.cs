// Stand-in for Unity's Object: base of engine objects; Instantiate, Destroy, FindObjectOfType, and Unity's "destroyed == null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null) return go.Clone();
			Component component = original as Component;
			if (component != null) return component.gameObject.Clone().GetComponent(component.GetType());
			throw new NotSupportedException("Instantiate of " + original.GetType().Name);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null) { go.DestroyAll(); return; }
			Component component = obj as Component;
			if (component != null) component.gameObject.RemoveComponent(component);
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float delay) { Destroy(obj); }

		public static void DestroyImmediate(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component component in Host.components)
				if (!component.destroyed && type.IsInstanceOfType(component)) return component;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component component in Host.components)
				if (!component.destroyed && component is T) found.Add((T)(Object)component);
			return found.ToArray();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object obj) { return obj != null; }

		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }
	}
}
