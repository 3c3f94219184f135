// Stand-in for Unity's built-in components and assets: 2D physics bodies and boxes, sprites, textures, text assets,
// sound (no device: Play does nothing), particles, the camera, the immediate GUI (no renderer) and UI.Text.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1, gravityScale = 1;
		internal Vector2 force;
		public void AddForce(Vector2 f) { force = force + f; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center, size = new Vector2(1, 1);
		public bool isTrigger;
	}

	public class BoxCollider : Behaviour { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
		public int sortingOrder;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		internal static Texture2D Read(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int Int(int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
			return new Texture2D { name = Path.GetFileNameWithoutExtension(file), width = Int(16), height = Int(20) };
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// Create keeps only the texture here; Unity uses rect and pivot to cut the sprite and
		/// place its origin.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate, startSpeed;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		/// <summary>
		/// One world unit per screen pixel around the camera's position here, where Unity goes
		/// through the camera's projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2, c.y + p.y - Screen.height / 2, p.z);
		}
	}

	public class GUIStyle { }

	public class GUISkin : Object
	{
		public GUIStyle GetStyle(string name) { return new GUIStyle(); }
	}

	public static class GUI
	{
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}
}
