// Stand-in for the PlayIt framework: a single line of text on a canvas.
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using PlayIt.Changeable;

namespace PlayIt.Drawing
{
	/// <summary>
	/// One line of text in the rect (ellipsis when too long), horizontally Near and vertically
	/// centred unless set otherwise. Gdi draws with TextRenderer, ClearType with GDI+.
	/// </summary>
	public class TextElement : CanvasElement
	{
		private static readonly Graphics s_measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
		private string m_text = "";
		private FontFamily m_fontFamily = SystemFonts.DefaultFont.FontFamily;
		private float m_fontSize = 10f;
		private Font m_font;
		private StringAlignment m_alignment = StringAlignment.Near;
		private StringAlignment m_verticalAlignment = StringAlignment.Center;
		private RenderMethod m_renderMethod = RenderMethod.ClearType;

		public enum RenderMethod
		{
			Gdi,
			ClearType
		}

		public TextElement(string name) : base(name)
		{
		}

		public ChangeableProperty<Color> ForeColor { get; } = new ChangeableProperty<Color>(Color.Black);

		public TextElement SetText(string text)
		{
			m_text = text ?? "";
			return this;
		}

		public TextElement SetFontFamily(FontFamily fontFamily)
		{
			if (fontFamily != m_fontFamily)
				m_font = null;
			m_fontFamily = fontFamily;
			return this;
		}

		public TextElement SetFontSize(float size)
		{
			if (size != m_fontSize)
				m_font = null;
			m_fontSize = size;
			return this;
		}

		public TextElement SetAlignment(StringAlignment alignment)
		{
			m_alignment = alignment;
			return this;
		}

		public TextElement SetVerticalAlignment(StringAlignment alignment)
		{
			m_verticalAlignment = alignment;
			return this;
		}

		public TextElement SetRenderMethod(RenderMethod method)
		{
			m_renderMethod = method;
			return this;
		}

		public TextElement SetForeColor(Color color)
		{
			ForeColor.Value = color;
			return this;
		}

		/// <summary>The size of the text on one line with no width limit.</summary>
		public SizeF MeasureUnconstrained()
		{
			if (m_renderMethod == RenderMethod.Gdi)
				return TextRenderer.MeasureText(m_text, _Font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
			lock (s_measureGraphics)
				return s_measureGraphics.MeasureString(m_text, _Font);
		}

		private Font _Font => m_font ?? (m_font = new Font(m_fontFamily, m_fontSize));

		protected override void _PaintBackground(Graphics g)
		{
			var rect = new RectangleF(0, 0, _Rect.Width, _Rect.Height);
			if (m_renderMethod == RenderMethod.Gdi)
			{
				var flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding
					| TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform
					| _Flag(m_alignment, TextFormatFlags.Left, TextFormatFlags.HorizontalCenter, TextFormatFlags.Right)
					| _Flag(m_verticalAlignment, TextFormatFlags.Top, TextFormatFlags.VerticalCenter, TextFormatFlags.Bottom);
				TextRenderer.DrawText(g, m_text, _Font, Rectangle.Round(rect), ForeColor, flags);
				return;
			}
			var hint = g.TextRenderingHint;
			g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			using (var brush = new SolidBrush(ForeColor))
			using (var format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = m_alignment, LineAlignment = m_verticalAlignment, Trimming = StringTrimming.EllipsisCharacter })
				g.DrawString(m_text, _Font, brush, rect, format);
			g.TextRenderingHint = hint;
		}

		private static TextFormatFlags _Flag(StringAlignment alignment, TextFormatFlags near, TextFormatFlags center, TextFormatFlags far)
		{
			return alignment == StringAlignment.Near ? near : alignment == StringAlignment.Center ? center : far;
		}
	}
}
