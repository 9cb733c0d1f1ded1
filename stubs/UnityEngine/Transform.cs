// Stand-in for Unity's Transform: a GameObject's position, rotation angles and scale (no hierarchy maths).
namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Transform parent;
	}
}
