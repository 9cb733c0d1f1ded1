// Stand-in for Unity's AudioClip: a named sound with no samples (one second long).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip(string name) { this.name = name; }
	}
}
