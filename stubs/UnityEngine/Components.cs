// Stand-in for the Unity engine: the assets and components that the scripts set. Nothing is drawn or simulated.
namespace UnityEngine
{
	public class Sprite : Object { }
	public class Material : Object { }
	public class PhysicsMaterial2D : Object { }
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		public void RecalculateNormals() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying;
		// Enabling a source with playOnAwake plays its clip; disabling it stops it.
		internal override void Switched() { isPlaying = enabled && playOnAwake && clip != null; }
	}

	public class SpriteRenderer : Component { public Sprite sprite; }
	public class MeshFilter : Component { public Mesh mesh; }
	public class MeshRenderer : Component { public Material material; }

	public class LineRenderer : Component
	{
		public Material material;
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPositions(Vector3[] points) { System.Array.Copy(points, positions, positions.Length); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Collider2D : Behaviour { public PhysicsMaterial2D sharedMaterial; }
	public class EdgeCollider2D : Collider2D { public Vector2[] points; }
	public class Collision2D { public Collider2D collider; }
}
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public Sprite sprite; }
	public class Button : Behaviour { public bool interactable = true; }
}
// The scripts name this namespace but use none of its members; a namespace exists only through a type.
namespace UnityEngine.Purchasing { class Unused { } }
