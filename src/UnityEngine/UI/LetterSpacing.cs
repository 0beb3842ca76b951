/*
 * Spreads the characters of a sibling Text horizontally. ModifyMesh pulls the triangle stream of
 * six vertices per character, ModifyVertices shifts each character by its index times the spacing,
 * and the mesh is rebuilt from the result. Alignment decides how the added width is split, so
 * centred and right-aligned lines stay anchored. Changing spacing marks the vertices dirty so the
 * mesh effect runs again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{		
		[SerializeField] private float m_spacing = 0f;

		#region Properties

		protected LetterSpacing()
		{}

		public float spacing
		{
			get { return m_spacing; }
			set 
			{ 
				// Skipping equal values avoids a needless mesh rebuild.
				if (m_spacing == value)
					return;
				m_spacing = value;	
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		#endregion
		
		public void ModifyVertices(List<UIVertex> verts)
		{
			if(!IsActive())
			{
				return;
			}
			
			var text = GetComponent<Text>();
			if(text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			
			string[] lines = text.text.Split('\n');
			
			// Spacing is in hundredths of the font size: spacing 10 at font size 20 gives 2 units
			// per character.
			float letterSpacing = (spacing * text.fontSize) / 100;
			float alignmentFactor;

			switch (text.alignment) {
				case TextAnchor.UpperLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.LowerLeft:
					alignmentFactor = 0f;
					break;
				case TextAnchor.UpperCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.LowerCenter:
					alignmentFactor = 0.5f;
					break;
				default:	// Right alignments
					alignmentFactor = 1f;
					break;
			}

			int characterCount = 0;
			Vector3 adjustment;
			
			for (int i=0; i<lines.Length; i++) {
				string line = lines[i];
				// Pulls the line back by part of its added width: a centred 5-character line with
				// spacing 2 has offset 4 * 2 * 0.5 = 4, so shifts run from -4 to +4.
				float lineOffset = (line.Length - 1) * letterSpacing * alignmentFactor;

				for (int j=0; j<line.Length; j++) {               			
					int index0 = characterCount*6 + 0;
					int index1 = characterCount*6 + 1;
					int index2 = characterCount*6 + 2;
					int index3 = characterCount*6 + 3;
					int index4 = characterCount*6 + 4;
					int index5 = characterCount*6 + 5;
					
                    // Stops at the first character whose vertices lie past the end of the stream.
                    if(index3 > verts.Count-1)
						return;
					
					UIVertex vert0 = verts[index0];
                    UIVertex vert1 = verts[index1];
                    UIVertex vert2 = verts[index2];
                    UIVertex vert3 = verts[index3];
                    UIVertex vert4 = verts[index4];
					UIVertex vert5 = verts[index5];
					
					adjustment = Vector3.right*(letterSpacing * j - lineOffset);

					vert0.position += adjustment;
                    vert1.position += adjustment;
                    vert2.position += adjustment;
                    vert3.position += adjustment;
					vert4.position += adjustment;
					vert5.position += adjustment;
					
					verts[index0] = vert0;
					verts[index1] = vert1;
					verts[index2] = vert2;
					verts[index3] = vert3;
					verts[index4] = vert4;
					verts[index5] = vert5;
					
					characterCount++;
				}
				
				//ignore space after new line
				characterCount++;
			}
		}
		
		public override void ModifyMesh(VertexHelper vh)
		{
			if(!IsActive())
			{
				return;
			}
			
			List<UIVertex> verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			
			ModifyVertices(verts);
			
			// The modified stream replaces the original geometry, since vertices were edited in a
			// copy.
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
