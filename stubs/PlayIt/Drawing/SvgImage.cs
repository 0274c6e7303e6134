// Stand-in for the PlayIt framework: SVG markup and recoloured copies of it.
using System.Drawing;
using global::Svg;
using PlayIt.Drawing.Svg;

namespace PlayIt.Drawing
{
	public static class SvgExtensions
	{
		/// <summary>Parses SVG markup; .Draw() on the result rasterises it.</summary>
		public static SvgDocument ToSvg(this string svgMarkup)
		{
			return SvgDocument.FromSvg<SvgDocument>(svgMarkup);
		}
	}

	/// <summary>An SVG document that can be overlaid with a single colour.</summary>
	public class SvgImage
	{
		public SvgImage(SvgDocument svg)
		{
			Image = svg;
		}

		public SvgDocument Image { get; }

		/// <summary>A copy whose shapes are all painted in the colour.</summary>
		public SvgImage CreateOverlaidImage(Color color)
		{
			return new SvgImage(SvgRecolouring.Recolour(Image, color));
		}
	}
}
