// Stand-in for Unity's Object: base of engine objects; Instantiate, Destroy, FindObjectOfType, and Unity's "destroyed == null".
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		// Only game objects are copied and destroyed here.
		public static Object Instantiate(Object original) { return ((GameObject)original).Clone(); }

		public static void Destroy(Object obj) { ((GameObject)obj).DestroyAll(); }

		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (MonoBehaviour mono in Host.behaviours)
				if (mono is T) return (T)(Object)mono;
			return null;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
