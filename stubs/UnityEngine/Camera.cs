// Stand-in for the Unity engine's Camera (the engine is not available here): a perspective projection, no drawing.
namespace UnityEngine
{
	/// <summary>
	/// Looks along its transform's forward (z) axis onto the whole screen; fieldOfView is vertical,
	/// in degrees. Screen points have their origin bottom-left; their z is the depth along the view.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		float Aspect => (float)Screen.width / Screen.height;

		/// <summary>Half the view's height at one unit of depth.</summary>
		float Slope => (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Slope * p.z;
			return new Vector3((p.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (p.y / h + 1f) * 0.5f * Screen.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = Slope * position.z;
			Vector3 p = new Vector3((position.x / Screen.width * 2f - 1f) * h * Aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * p;
		}

		/// <summary>From the near plane through the screen point, away from the camera.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}
}
