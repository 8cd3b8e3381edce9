// Stand-in for the engine's Rigidbody: velocity, gravity, drag and frozen axes, moved in fixed steps.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians per second, as in the engine.</summary>
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Has no effect in this stub, whereas Unity uses it to smooth rendered motion between
		/// physics steps.
		/// </summary>
		public RigidbodyInterpolation interpolation;
		public Vector3 centerOfMass;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value) constraints |= RigidbodyConstraints.FreezeRotation;
				else constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		/// <summary>Whether pushes from solid contacts move this body along x (0) or y (1).</summary>
		internal bool Moves(int axis)
		{
			return !isKinematic && !Frozen(axis == 0 ? RigidbodyConstraints.FreezePositionX : RigidbodyConstraints.FreezePositionY);
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		/// <summary>
		/// Divides by mass alone here, whereas Unity scales torque by the body's inertia tensor.
		/// </summary>
		public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) / mass * Time.fixedDeltaTime; }

		/// <summary>
		/// A force for one step away from the explosion (seen upwardsModifier lower), weaker with distance, none
		/// beyond the radius.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0)
		{
			Vector3 away = position - explosionPosition;
			if (away.magnitude > radius) return;
			Vector3 dir = (away + Vector3.up * upwardsModifier).normalized;
			AddForce(dir * force * (1 - away.magnitude / radius));
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if (Frozen(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionY)) velocity.y = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
			transform.position += velocity * dt;
			// Only spin around z turns the body here, whereas Unity rotates it about all three
			// axes.
			if (!Frozen(RigidbodyConstraints.FreezeRotationZ) && angularVelocity.z != 0)
				transform.Rotate(new Vector3(0, 0, angularVelocity.z * Mathf.Rad2Deg * dt), Space.World);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;

		internal void Integrate(float dt)
		{
			if (isKinematic) return;
			// Pulls with a fixed 9.81 downward here, ignoring Physics.gravity, whereas Unity takes
			// gravity from Physics2D.gravity.
			velocity += new Vector2(0, -9.81f) * gravityScale * dt;
			transform.position += (Vector3)(velocity * dt);
		}
	}
}
