// Stand-in for the Unity engine: drawing, camera, animation and audio parts. Nothing is drawn or
// played; each holds its values, and the screen is read as text from the active TextMeshes and the
// playing AudioSources.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new shader here, unknown ones too, while Unity's Shader.Find gives
			// null for a shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "Material" : shader.name;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			floats.TryGetValue(propertyName, out value);
			return value;
		}

		public bool HasProperty(string propertyName)
		{
			return floats.ContainsKey(propertyName);
		}
	}

	public sealed class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		private Material mat;

		public Material material
		{
			get
			{
				if (mat == null)
					mat = new Material((Shader)null) { name = gameObject.name };
				return mat;
			}
			set { mat = value; }
		}

		public Material sharedMaterial
		{
			// Both properties give one shared object here, while in Unity reading material makes a
			// per-renderer copy of the shared material.
			get { return material; }
			set { material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		public void SetTrigger(string name)
		{
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float endTime;		// a clip plays in real time until its length has passed

		public bool isPlaying
		{
			get { return clip != null && Time.unscaledTime < endTime; }
		}

		public void Play()
		{
			endTime = clip != null ? Time.unscaledTime + clip.length : 0;
		}

		public void Stop()
		{
			endTime = 0;
		}
	}
}
