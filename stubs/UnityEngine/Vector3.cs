// Stand-in for Unity's Vector3: a 3D float vector (vertex arrays).
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
	}
}
