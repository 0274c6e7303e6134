// Stand-in for the PlayIt framework: recolouring SVG documents (the drawing is done by the Svg package).
using System.Drawing;
using global::Svg;

namespace PlayIt.Drawing.Svg
{
	public static class SvgRecolouring
	{
		/// <summary>
		/// A deep copy of the document whose painted fills and strokes are all the given colour;
		/// "none" stays none.
		/// </summary>
		public static SvgDocument Recolour(SvgDocument document, Color color)
		{
			var copy = (SvgDocument)document.DeepCopy<SvgDocument>();
			_Recolour(copy, new SvgColourServer(color));
			return copy;
		}

		private static void _Recolour(SvgElement element, SvgColourServer colour)
		{
			if (element is SvgVisualElement)
			{
				if (element.Fill != SvgPaintServer.None)
					element.Fill = colour;
				if (element.Stroke != null && element.Stroke != SvgPaintServer.None && element.Stroke != SvgPaintServer.NotSet)
					element.Stroke = colour;
			}
			foreach (var child in element.Children)
				_Recolour(child, colour);
		}
	}
}
