// Stand-in for the PlayIt framework: a keyed store of icons (SVG or bitmap) for ImageElement.
using System.Collections.Generic;
using System.Drawing;
using global::Svg;
using PlayIt.Drawing.Svg;

namespace PlayIt.Drawing.Icons
{
	/// <summary>Safe to fill from any thread; a later SetImage replaces the key's image.</summary>
	public class StaticIconProvider
	{
		private readonly Dictionary<string, object> m_images = new Dictionary<string, object>();

		public void SetImage(string key, SvgDocument svg)
		{
			lock (m_images)
				m_images[key] = svg;
		}

		public void SetImage(string key, Image image)
		{
			lock (m_images)
				m_images[key] = image;
		}

		/// <summary>
		/// The image for the key (null if none): an SVG is recoloured to the preferred colour
		/// (unless it is empty) and rasterised at the size; a bitmap is returned as stored.
		/// </summary>
		public Image GetImage(string key, Size size, Color preferredColor)
		{
			object stored;
			lock (m_images)
				m_images.TryGetValue(key, out stored);
			if (!(stored is SvgDocument svg))
				return stored as Image;
			lock (svg)
			{
				var drawn = preferredColor.IsEmpty ? svg : SvgRecolouring.Recolour(svg, preferredColor);
				return drawn.Draw(size.Width, size.Height);
			}
		}
	}
}
