// Stand-in for Unity's AndroidJavaClass: a Java class handle whose static calls print "[android] ..." and return defaults.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
