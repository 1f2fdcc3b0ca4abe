/*
 * Immediate-mode GL helpers that draw lines, box outlines, a filled square and a hit-point bar in
 * the z = 0 plane; like any GL drawing, they must be called during rendering. All draws share one
 * lazily built colored material, which has alpha blending, no culling and no depth writes and is
 * set as pass 0 before each draw. Box, dot and bar vertices are multiplied by the transform's
 * local-to-world matrix, so they are in local units around the object. The line helpers use world
 * positions directly.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
	public class GraphicUtils {
		/// <summary>
		/// Built once by CreateLineMaterial and reused by every draw; HideAndDontSave keeps it out
		/// of the hierarchy and out of saved scenes.
		/// </summary>
		private static Material lineMaterial;
		private static Texture2D _whiteTexture;

		/// <summary>
		/// The null check makes repeated calls cheap, which is why every draw method calls this
		/// first.
		/// </summary>
		public static void CreateLineMaterial() {
			if (!lineMaterial) {
				// A built-in shader that uses per-vertex color, so GL.Color decides what each draw
				// shows.
				Shader shader = Shader.Find("Hidden/Internal-Colored");
				lineMaterial = new Material(shader);
				lineMaterial.hideFlags = HideFlags.HideAndDontSave;
				// Turn on alpha blending
				lineMaterial.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.SrcAlpha);
				lineMaterial.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				// Turn backface culling off
				lineMaterial.SetInt("_Cull", (int) UnityEngine.Rendering.CullMode.Off);
				// Turn off depth writes
				lineMaterial.SetInt("_ZWrite", 0);
			}
		}

		/// <summary>
		/// Created on first access and then cached, so every caller shares the same 1×1 white
		/// texture.
		/// </summary>
		public static Texture2D WhiteTexture {
			get {
				if (_whiteTexture == null) {
					_whiteTexture = new Texture2D(1, 1);
					_whiteTexture.SetPixel(0, 0, Color.white);
					_whiteTexture.Apply();
				}
				return _whiteTexture;
			}
		}

		/// <summary>
		/// One green segment from the transform's world position to a world point, flattened to z =
		/// 0.
		/// </summary>
		public static void RenderGreenLine(Transform start, Vector2 end) {
			CreateLineMaterial();
			lineMaterial.SetPass(0);

		

			GL.PushMatrix();
			GL.Begin(GL.LINES);
			GL.Color(new Color(0, 1, 0, 1));
			GL.Vertex3(start.position.x, start.position.y, 0);
			GL.Vertex3(end.x, end.y, 0);
			GL.End();

			GL.PopMatrix();
		}

		/// <summary>
		/// Same as RenderGreenLine, but red and between two transforms.
		/// </summary>
		public static void RenderLine(Transform start, Transform end) {
			CreateLineMaterial();
			lineMaterial.SetPass(0);

			GL.PushMatrix();
			GL.Begin(GL.LINES);
			GL.Color(new Color(1, 0, 0, 1));
			GL.Vertex3(start.position.x, start.position.y, 0);
			GL.Vertex3(end.position.x, end.position.y, 0);
			GL.End();
			GL.PopMatrix();


		}

		/// <summary>
		/// Warning boxes are cyan, error boxes red and success boxes green, all drawn through
		/// RenderBox.
		/// </summary>
		public static void RenderWarningBox(Transform transform, float Width, float Height) {
			RenderBox(transform, Width, Height, new Color(0f, 1f, 1f, 1f));
		}

		public static void RenderErrorBox(Transform transform, float Width, float Height) {
			RenderBox(transform, Width, Height, new Color(1f, 0f, 0f, 1f));
		}

		public static void RenderSuccessBox(Transform transform, float Width, float Height) {
			RenderBox(transform, Width, Height, new Color(0f, 1f, 0f, 1f));
		}

		/// <summary>
		/// GL.QUADS takes vertices in fours, so these eight form two quads that each collapse to a
		/// triangle. The upper-right triangle and the lower-left triangle together fill the square
		/// from -1.1 to 1.1 in local units.
		/// </summary>
		public static void RenderDot(Transform transform) {
			CreateLineMaterial();
			lineMaterial.SetPass(0);
			GL.PushMatrix();

			GL.MultMatrix(transform.localToWorldMatrix);
			GL.Begin(GL.QUADS);
			GL.Color(new Color(1f, 0f, 0f, 1f));
			GL.Vertex3(-1.1f, 1.1f, 0f);
			GL.Vertex3(1.1f, 1.1f, 0f);
			GL.Vertex3(1.1f, -1.1f, 0f);
			GL.Vertex3(1.1f, -1.1f, 0f);
			GL.Vertex3(1.1f, -1.1f, 0f);
			GL.Vertex3(-1.1f, -1.1f, 0f);
			GL.Vertex3(-1.1f, -1.1f, 0f);
			GL.Vertex3(-1.1f, 1.1f, 0f);
			GL.End();
			GL.PopMatrix();
		}

		/// <summary>
		/// Draws a strip from 0.03 to 0.1 above the top edge of a Width by Height box, using the
		/// same two-triangle quads as RenderDot. A full-width red back comes first, then a green
		/// fill from the left edge of width Width × HitPoints / MaxHitPoints. For example, Width 2
		/// with 30 of 40 hit points fills from x = -1 to x = 0.5.
		/// </summary>
		public static void RenderHP(Transform transform, float Width, float Height, float HitPoints, float MaxHitPoints) {
			CreateLineMaterial();
			lineMaterial.SetPass(0);

			GL.PushMatrix();

			GL.MultMatrix(transform.localToWorldMatrix);
			GL.Begin(GL.QUADS);
			GL.Color(new Color(1f, 0f, 0f, 1f));
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.1f, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height + 0.1f, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.1f, 0f);

			// With depth writes off, draw order decides which color shows, so the green fill goes
			// after the red.
			GL.Color(new Color(0f, 1f, 0f, 1f));
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.1f, 0f);
			GL.Vertex3(-0.5f*Width + Width*HitPoints/MaxHitPoints, 0.5f*Height + 0.1f, 0f);
			GL.Vertex3(-0.5f*Width + Width*HitPoints/MaxHitPoints, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width + Width*HitPoints/MaxHitPoints, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width + Width*HitPoints/MaxHitPoints, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.03f, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height + 0.1f, 0f);
			GL.End();
			GL.PopMatrix();
		}

		/// <summary>
		/// GL.LINES pairs vertices, so these eight give the four edges of a rectangle centered on
		/// the transform's origin; Width 2 and Height 1 put the corners at (±1, ±0.5).
		/// </summary>
		public static void RenderBox(Transform transform, float Width, float Height, Color color) {
			CreateLineMaterial();
			lineMaterial.SetPass(0);

			GL.PushMatrix();
			GL.MultMatrix(transform.localToWorldMatrix);

			GL.Begin(GL.LINES);

			GL.Color(color);
			GL.Vertex3(-0.5f*Width, 0.5f*Height, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height, 0f);
			GL.Vertex3(0.5f*Width, 0.5f*Height, 0f);
			GL.Vertex3(0.5f*Width, -0.5f*Height, 0f);
			GL.Vertex3(0.5f*Width, -0.5f*Height, 0f);
			GL.Vertex3(-0.5f*Width, -0.5f*Height, 0f);
			GL.Vertex3(-0.5f*Width, -0.5f*Height, 0f);
			GL.Vertex3(-0.5f*Width, 0.5f*Height, 0f);

			GL.End();
			GL.PopMatrix();
		}
	}
}
