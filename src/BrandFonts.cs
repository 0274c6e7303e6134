using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using LanbeRix.Properties;

namespace LanbeRix
{
	/// <summary>
	/// The brand's font families, loaded from the font resources.
	/// </summary>
	public static class BrandFonts
	{
		public static readonly FontFamily BrownRegular = _Load(Resources.lineto_brown_regular);
		public static readonly FontFamily BrownLight = _Load(Resources.lineto_brown_light);
		public static readonly FontFamily BrownBold = _Load(Resources.lineto_brown_bold);
		public static readonly FontFamily GTHaptikRegular = _Load(Resources.gt_haptik_regular_webfont);
		public static readonly FontFamily Open24Display = _Load(Resources.Open_24_Display_St);

		private static FontFamily _Load(byte[] font)
		{
			// The font memory must outlive the collection, so it is never freed.
			var memory = Marshal.AllocCoTaskMem(font.Length);
			Marshal.Copy(font, 0, memory, font.Length);
			var collection = new PrivateFontCollection();
			collection.AddMemoryFont(memory, font.Length);
			var family = collection.Families[0];
			// libgdiplus (Mono) measures fonts from a private collection wrongly, so an installed
			// font of the same name is taken where there is one.
			try
			{
				return new FontFamily(family.Name);
			}
			catch (ArgumentException)
			{
				return family;
			}
		}
	}
}
