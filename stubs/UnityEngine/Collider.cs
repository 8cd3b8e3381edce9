// Stand-in for the engine's colliders: boxes (a mesh as its bounding box) on an object and the rigidbody they
// belong to.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		/// <summary>The rigidbody on this object or the nearest parent, which moves this collider.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.go.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }

		/// <summary>The world-space box around this collider.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 half = Vector3.Scale(LocalSize, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z))) / 2;
				Quaternion r = transform.rotation;
				Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
				Vector3 extents = new Vector3(
					Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
					Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
					Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>A mesh collider stands in as the box of its mesh's bounds.</summary>
	public class MeshCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}
}
