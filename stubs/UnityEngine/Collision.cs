// Stand-in for the Unity engine's Collision and ContactPoint (the engine is not available here).
namespace UnityEngine
{
	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider, its body and the contact.</summary>
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;

		/// <summary>The other body's object, else the other collider's object, as in Unity.</summary>
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
	}

	public struct ContactPoint
	{
		/// <summary>A point between the two boxes where they meet.</summary>
		public Vector3 point;
		/// <summary>Points from the other collider towards this one.</summary>
		public Vector3 normal;
	}
}
