// Stand-in for the Unity engine (not Unity itself): plain, minimal, nothing drawn or heard. UI components and mesh lists.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		/// <summary>
		/// This does nothing here. In Unity it makes the graphic rebuild its mesh, which runs
		/// ModifyMesh on its mesh effects.
		/// </summary>
		public void SetVerticesDirty() { }
	}
	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}
	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}
	public class Button : MonoBehaviour { }

	public abstract class BaseMeshEffect : MonoBehaviour {
		protected Graphic graphic => GetComponent<Graphic>();
		public bool IsActive() => enabled && gameObject.activeInHierarchy;
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}

	public class VertexHelper {
		List<UIVertex> verts = new List<UIVertex>();
		List<int> indices = new List<int>();
		public int currentVertCount => verts.Count;
		public void AddVert(UIVertex v) { verts.Add(v); }
		public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (int i in indices) stream.Add(verts[i]); }
		public void Clear() { verts.Clear(); indices.Clear(); }
		public void AddUIVertexTriangleStream(List<UIVertex> stream) {
			for (int i = 0; i + 2 < stream.Count; i += 3) {
				int n = verts.Count;
				verts.Add(stream[i]); verts.Add(stream[i + 1]); verts.Add(stream[i + 2]);
				AddTriangle(n, n + 1, n + 2);
			}
		}
	}
}
