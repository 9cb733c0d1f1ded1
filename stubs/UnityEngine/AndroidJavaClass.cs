// Stand-in for Unity's AndroidJavaClass: a Java class handle whose static calls print "[android] ..." as AndroidJavaObject's do.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
