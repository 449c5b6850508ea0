using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// Each character is assumed to be six vertices (two triangles) in the stream, in the order
	/// bottom-left, top-left, top-right, top-right, bottom-right, bottom-left.
	/// </summary>
	[AddComponentMenu("UI/Effects/Letter Spacing",14)]
	public class LetterSpacing : BaseMeshEffect
		//LetterSpacing inherits from BaseMeshEffect
	{
		[SerializeField]
		private float m_spacing;

		protected LetterSpacing() { }
		
		public float spacing
		{
			get { return m_spacing; }
			set
			{
				// Skipping equal values avoids rebuilding the mesh when nothing changed.
				if (m_spacing == value)
					return;
				//If the value changes, set vertices dirty
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}
		
		/// <summary>
		/// Adjust the spacing of characters.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh)
		{
			//If this script is disabled ( or if the text is disabled), do nothing
			if (!IsActive())
				return;
			
			//Create a list of all the vertices
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			
			//Move every single vertex (see ModifyVertices below)
			ModifyVertices(verts);
			
			// The stream is rebuilt from the edited list, so vertex count and order must stay
			// unchanged.
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
		
		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;
			
			Text text = GetComponent<Text>();
			if (text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			
			string[] lines = text.text.Split('\n');
			
			Vector3 newOffsetPos;
			
			float letterOffset = this.spacing;
			// Spacing scales with font size: spacing 10 at font size 50 shifts each letter by 5
			// units.
			letterOffset *= (float)text.fontSize / 100.0f;
			
			// Left anchors keep the first letter fixed; centre shifts the line back by half its
			// added width, right by all of it.
			float alignmentFactor = 0f; // TextAnchor.UpperLeft, MiddleLeft, LowerLeft
			switch (text.alignment)
			{
			case TextAnchor.UpperCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.LowerCenter:
				alignmentFactor = 0.5f;
				break;
			case TextAnchor.UpperRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.LowerRight:
				alignmentFactor = 1f;
				break;
			}
			
			int currentVerticesObjectIndex = 0;
			
			for (int i = 0; i < lines.Length; i++)
			{ //For each line
				string line_s = lines[i];
				
				// For a 5-letter centred line with offset 4, lineOffset is 4*4*0.5 = 8, so letters
				// move by -8, -4, 0, 4, 8.
				float lineOffset = ((line_s.Length - 1) * letterOffset * alignmentFactor);
				
				for (int c = 0; c < line_s.Length; c++)
				{ // For each letter vertice
				  // Letters are rendered with 2 triangles (6 indices, 6 vertices)
					int index_bl = currentVerticesObjectIndex * 6; // 0
					int index_tl = currentVerticesObjectIndex * 6 + 1; // +1
					int index_tr = currentVerticesObjectIndex * 6 + 2; // +2
					int index_tr2 = currentVerticesObjectIndex * 6 + 3; // +3
					int index_br = currentVerticesObjectIndex * 6 + 4; // +4
					int index_bl2 = currentVerticesObjectIndex * 6 + 5; // + 5
					
					// Stops when the text has fewer quads than characters, which avoids reading
					// past the list end.
					if (index_bl2 > verts.Count - 1)
					{
						// Something went wrong!
						return;
					}
					UIVertex vTopRight = verts[index_tr];
					UIVertex vBottomRight = verts[index_br];
					UIVertex vTopLeft = verts[index_tl];
					UIVertex vTopRight2 = verts[index_tr2];
					UIVertex vBottomLeft = verts[index_bl];
					UIVertex vBottomLeft2 = verts[index_bl2];
					
					newOffsetPos = (Vector3.right * (letterOffset * c) - Vector3.right * lineOffset);
					vTopRight.position += newOffsetPos;
					vBottomRight.position += newOffsetPos;
					vTopLeft.position += newOffsetPos;
					vTopRight2.position += newOffsetPos;
					vBottomLeft.position += newOffsetPos;
					vBottomLeft2.position += newOffsetPos;
					
					verts[index_tr] = vTopRight;
					verts[index_br] = vBottomRight;
					verts[index_tl] = vTopLeft;
					verts[index_tr2] = vTopRight2;
					verts[index_bl] = vBottomLeft;
					verts[index_bl2] = vBottomLeft2;
					currentVerticesObjectIndex++;
				} // End letters
				
				// The split drops the newline, yet the loop still skips one six-vertex slot for
				// it.
				currentVerticesObjectIndex++; // Because we skip a /n character
			} // End lines
			
		}
	}
}
