// Stand-in for the PlayIt framework: GDI+ helpers for canvas elements.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace PlayIt.Drawing
{
	/// <summary>
	/// Anti-aliased shapes (and, when asked, text) until disposed, which restores the settings.
	/// </summary>
	public class GraphicsSmoothing : IDisposable
	{
		private readonly Graphics m_graphics;
		private readonly SmoothingMode m_smoothing;
		private readonly TextRenderingHint m_textHint;

		public GraphicsSmoothing(Graphics g) : this(g, false)
		{
		}

		public GraphicsSmoothing(Graphics g, bool smoothText)
		{
			m_graphics = g;
			m_smoothing = g.SmoothingMode;
			m_textHint = g.TextRenderingHint;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			if (smoothText)
				g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
		}

		public void Dispose()
		{
			m_graphics.SmoothingMode = m_smoothing;
			m_graphics.TextRenderingHint = m_textHint;
		}
	}

	/// <summary>
	/// Narrows the clip to the rectangle until disposed, which restores the previous clip.
	/// </summary>
	public class GraphicsClip : IDisposable
	{
		private readonly Graphics m_graphics;
		private readonly Region m_previous;

		public GraphicsClip(Graphics g, RectangleF rect)
		{
			m_graphics = g;
			m_previous = g.Clip;
			g.IntersectClip(rect);
		}

		public void Dispose()
		{
			m_graphics.Clip = m_previous;
			m_previous.Dispose();
		}
	}

	public static class GraphicsExtensions
	{
		/// <summary>Rectangle with corners of radius r (at most half the shorter side).</summary>
		public static GraphicsPath GetRoundedRectanglePath(float x, float y, float w, float h, float r)
		{
			var path = new GraphicsPath();
			var d = Math.Min(2 * r, Math.Min(w, h));
			if (d <= 0)
			{
				path.AddRectangle(new RectangleF(x, y, w, h));
				return path;
			}
			path.AddArc(x, y, d, d, 180, 90);
			path.AddArc(x + w - d, y, d, d, 270, 90);
			path.AddArc(x + w - d, y + h - d, d, d, 0, 90);
			path.AddArc(x, y + h - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		public static void FillRoundedRectangle(this Graphics g, Brush brush, float x, float y, float w, float h, float r)
		{
			using (var path = GetRoundedRectanglePath(x, y, w, h, r))
				g.FillPath(brush, path);
		}

		public static void DrawRoundedRectangle(this Graphics g, Pen pen, float x, float y, float w, float h, float r)
		{
			using (var path = GetRoundedRectanglePath(x, y, w, h, r))
				g.DrawPath(pen, path);
		}

		public static float GetMiddleY(this RectangleF rect)
		{
			return rect.Top + rect.Height / 2;
		}
	}
}
