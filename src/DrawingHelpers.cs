using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using PlayIt.Drawing;
using LanbeRix.Properties;

namespace LanbeRix
{
	public static class DrawingHelpers
	{
		/// <summary>
		/// The application icon drawn at the given size.
		/// </summary>
		public static Image CreateSmoothIcon(int width, int height)
		{
			return Resources.R_CO_ICON.ToSvg().Draw(width, height);
		}

		/// <summary>
		/// Cuts the image in the bytes into a circle. Bytes that are no image throw.
		/// </summary>
		public static Image CreateCircledImageFromBytes(byte[] bytes)
		{
			using (var stream = new MemoryStream(bytes))
			using (var image = Image.FromStream(stream))
			{
				return _CreateCircledImage(image);
			}
		}

		public static Image CreateDefaultStationIcon()
		{
			using (var image = Resources.default_logo)
			{
				return _CreateCircledImage(image);
			}
		}

		private static Image _CreateCircledImage(Image image)
		{
			// The circle's diameter is the shorter side; the image is centred under it.
			var size = System.Math.Min(image.Width, image.Height);
			var result = new Bitmap(size, size);
			using (var g = Graphics.FromImage(result))
			using (var path = new GraphicsPath())
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				path.AddEllipse(0, 0, size, size);
				g.SetClip(path);
				g.DrawImage(image, (size - image.Width) / 2, (size - image.Height) / 2, image.Width, image.Height);
			}
			return result;
		}
	}
}
