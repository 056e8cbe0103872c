// Stand-in for the Unity engine's Ray and RaycastHit (the engine is not available here).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			_direction = direction.normalized;
		}

		public Vector3 direction => _direction;
		public Vector3 GetPoint(float distance) => origin + _direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}
}
