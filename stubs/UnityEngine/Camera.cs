// Stand-in for Unity's Camera: holds the clear colour and view size; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}
}
