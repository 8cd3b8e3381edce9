// Stand-in for the engine's Camera: an orthographic view mapping world units to screen pixels.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the view's height in world units.</summary>
		public float orthographicSize = 5f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 eye = transform.position;
			return new Vector3((world.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
			                   (world.y - eye.y) / UnitsPerPixel + Screen.height / 2f,
			                   world.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (screen.x - Screen.width / 2f) * UnitsPerPixel,
			                   eye.y + (screen.y - Screen.height / 2f) * UnitsPerPixel,
			                   eye.z + screen.z);
		}
	}
}
