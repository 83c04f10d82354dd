// Stand-in for the Unity engine (UnityEngine): Camera (values held; screen points turned into rays).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return rect.width * TargetWidth / (rect.height * TargetHeight); } }

		// Pixel position (inside this camera's rect) -> ray from the near plane into the scene.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = rect.width * TargetWidth, h = rect.height * TargetHeight;
			float nx = (position.x - rect.x * TargetWidth) / w * 2f - 1f;
			float ny = (position.y - rect.y * TargetHeight) / h * 2f - 1f;
			Transform t = transform;
			Quaternion rot = t.rotation;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3(nx * tan * aspect, ny * tan, 1f);
			return new Ray(t.position + rot * (dir * nearClipPlane), rot * dir);
		}
	}
}
