// Stand-in for the Unity engine's Rigidbody (the engine is not available here).
namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>
	/// A body moved by Physics.Step: when awake and not kinematic it falls (useGravity), moves by its
	/// velocity and spins by its angular velocity (radians a second), within its constraints.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		Vector3 _velocity, _angularVelocity;
		bool sleeping;

		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public float maxAngularVelocity = 7f;

		/// <summary>Setting a velocity other than zero wakes the body.</summary>
		public Vector3 velocity
		{
			get { return _velocity; }
			set { _velocity = value; if (value.sqrMagnitude > 0f) sleeping = false; }
		}

		public Vector3 angularVelocity
		{
			get { return _angularVelocity; }
			set { _angularVelocity = value; if (value.sqrMagnitude > 0f) sleeping = false; }
		}

		/// <summary>Stops the body until its velocity is set or it is woken.</summary>
		public void Sleep()
		{
			sleeping = true;
			_velocity = _angularVelocity = Vector3.zero;
		}

		public void WakeUp() => sleeping = false;

		internal bool Moves => !isKinematic && !sleeping;

		internal void Integrate(float dt)
		{
			if (!Moves) return;
			if (useGravity) _velocity += Physics.gravity * dt;
			_velocity = Free(_velocity, RigidbodyConstraints.FreezePositionX);
			if (_angularVelocity.magnitude > maxAngularVelocity) _angularVelocity = _angularVelocity.normalized * maxAngularVelocity;
			_angularVelocity = Free(_angularVelocity, RigidbodyConstraints.FreezeRotationX);
			transform.position += _velocity * dt;
			float speed = _angularVelocity.magnitude;
			if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, _angularVelocity / speed) * transform.rotation;
		}

		/// <summary>The vector with its frozen world axes zeroed; x is the X flag of the group, Y and Z follow.</summary>
		Vector3 Free(Vector3 v, RigidbodyConstraints x)
		{
			int c = (int)constraints, f = (int)x;
			return new Vector3((c & f) != 0 ? 0f : v.x, (c & f << 1) != 0 ? 0f : v.y, (c & f << 2) != 0 ? 0f : v.z);
		}
	}
}
