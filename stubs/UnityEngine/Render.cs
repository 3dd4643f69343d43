// Stand-in for UnityEngine (the Unity engine): renderers and their assets. Nothing is drawn; a
// renderer only knows its bounds and whether they meet the view of the orthographic Camera.main.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object { }

	public class Sprite : Object
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unlike Unity, where reading material gives this renderer its own copy of the shared
		/// material, this stub hands back sharedMaterial itself, so edits reach every renderer that
		/// shares it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || !cam) return false;
				float h = 2 * cam.orthographicSize;
				return bounds.Intersects(new Bounds(cam.transform.position, new Vector3(h * cam.aspect, h, 0)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get { return sprite ? Physics2DWorld.Box(transform, sprite.size) : base.bounds; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0];
		}
		public void RecalculateNormals() { normals = vertices.Select(v => new Vector3(0, 0, -1)).ToArray(); }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Reading mesh gives sharedMesh itself here; Unity copies it for this filter on the first
		/// read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (!f || !f.sharedMesh) return base.bounds;
				return Physics2DWorld.Shape(transform, f.sharedMesh.vertices.Select(v => (Vector2)v));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public float startWidth = 1, endWidth = 1;
		public int numCapVertices;

		public int positionCount
		{
			get { return points.Length; }
			set { Array.Resize(ref points, value); }
		}
		public void SetPositions(Vector3[] p)
		{
			for (int i = 0; i < p.Length && i < points.Length; i++) points[i] = p[i];
		}
		public Vector3 GetPosition(int i) { return points[i]; }

		public override Bounds bounds
		{
			get
			{
				if (points.Length == 0) return base.bounds;
				float x0 = points.Min(p => p.x), x1 = points.Max(p => p.x), y0 = points.Min(p => p.y), y1 = points.Max(p => p.y);
				return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0), new Vector3(x1 - x0, y1 - y0, 0));
			}
		}
	}
}
