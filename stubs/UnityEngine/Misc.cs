// Stand-ins for the engine's parts that do nothing or only keep their state here: particles, animators, audio
// sources, renderers, sprites, textures, scriptable objects and the serialisation attribute.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>Animation clips and their events are art and are not run.</summary>
	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
	}

	public class AudioSource : Behaviour { }

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public class Texture : Object { }

	/// <summary>A blank picture of the given size: the art itself is not part of the game's code.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	/// <summary>Script objects outside the scene: created by CreateInstance, they get no messages.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = Activator.CreateInstance<T>();
			instance.name = typeof(T).Name;
			return instance;
		}
	}
}
