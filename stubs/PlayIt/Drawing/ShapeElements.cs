// Stand-in for the PlayIt framework: the plain shape and image elements of a canvas.
using System.Drawing;
using PlayIt.Changeable;
using PlayIt.Drawing.Icons;

namespace PlayIt.Drawing
{
	/// <summary>Fill and 1-px border; both transparent by default, so it can serve as a click overlay.</summary>
	public class RectangleElement : CanvasElement
	{
		public RectangleElement(string name) : base(name)
		{
		}

		public ChangeableProperty<Color> FillColor { get; } = new ChangeableProperty<Color>(Color.Transparent);
		public ChangeableProperty<Color> BorderColor { get; } = new ChangeableProperty<Color>(Color.Transparent);

		protected override void _PaintBackground(Graphics g)
		{
			if (FillColor.Value.A > 0)
				using (var brush = new SolidBrush(FillColor))
					g.FillRectangle(brush, 0, 0, _Rect.Width, _Rect.Height);
			if (BorderColor.Value.A > 0)
				using (var pen = new Pen(BorderColor))
					g.DrawRectangle(pen, 0, 0, _Rect.Width - 1, _Rect.Height - 1);
		}
	}

	/// <summary>An anti-aliased rounded outline (transparent until BorderColor is set).</summary>
	public class RoundedRectangleElement : CanvasElement
	{
		public RoundedRectangleElement(string name) : base(name)
		{
		}

		public ChangeableProperty<float> Radius { get; } = new ChangeableProperty<float>();
		public ChangeableProperty<Color> BorderColor { get; } = new ChangeableProperty<Color>(Color.Transparent);

		protected override void _PaintBackground(Graphics g)
		{
			if (BorderColor.Value.A == 0)
				return;
			using (new GraphicsSmoothing(g))
			using (var pen = new Pen(BorderColor))
				g.DrawRoundedRectangle(pen, 0, 0, _Rect.Width - 1, _Rect.Height - 1, Radius);
		}
	}

	/// <summary>An anti-aliased ellipse filling the rect, its stroke kept inside.</summary>
	public class EllipseElement : CanvasElement
	{
		public EllipseElement(string name) : base(name)
		{
		}

		public ChangeableProperty<Color> FillColor { get; } = new ChangeableProperty<Color>(Color.Transparent);
		public ChangeableProperty<Color> StrokeColor { get; } = new ChangeableProperty<Color>(Color.Transparent);
		public ChangeableProperty<float> StrokeWidth { get; } = new ChangeableProperty<float>(1f);

		protected override void _PaintBackground(Graphics g)
		{
			var inset = StrokeColor.Value.A > 0 ? StrokeWidth / 2f : 0;
			var rect = new RectangleF(inset, inset, _Rect.Width - 2 * inset - 1, _Rect.Height - 2 * inset - 1);
			using (new GraphicsSmoothing(g))
			{
				if (FillColor.Value.A > 0)
					using (var brush = new SolidBrush(FillColor))
						g.FillEllipse(brush, rect);
				if (inset > 0)
					using (var pen = new Pen(StrokeColor, StrokeWidth))
						g.DrawEllipse(pen, rect);
			}
		}
	}

	/// <summary>
	/// Draws the provider's image for its key, scaled to fit and centred, SVGs recoloured to
	/// PreferredColor. The drawing is kept until Invalidate, a new key or colour.
	/// </summary>
	public class ImageElement : CanvasElement
	{
		private readonly StaticIconProvider m_provider;
		private string m_key;
		private Image m_cached;

		public ImageElement(string name, StaticIconProvider provider) : base(name)
		{
			m_provider = provider;
			PreferredColor.Changed += (sender, args) => Invalidate();
		}

		public ChangeableProperty<Color> PreferredColor { get; } = new ChangeableProperty<Color>();

		public void SetImageKey(string key)
		{
			if (key == m_key)
				return;
			m_key = key;
			Invalidate();
		}

		protected override void _DropCache()
		{
			m_cached = null;
		}

		protected override void _PaintBackground(Graphics g)
		{
			var size = Size.Round(_Rect.Size);
			if (m_key == null || size.Width <= 0 || size.Height <= 0)
				return;
			var image = m_cached ?? (m_cached = m_provider.GetImage(m_key, size, PreferredColor));
			if (image == null)
				return;
			var scale = System.Math.Min(_Rect.Width / image.Width, _Rect.Height / image.Height);
			float w = image.Width * scale, h = image.Height * scale;
			g.DrawImage(image, (_Rect.Width - w) / 2, (_Rect.Height - h) / 2, w, h);
		}
	}
}
