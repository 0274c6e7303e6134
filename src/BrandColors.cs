/*
 * Holds the brand's colours as shared static values, each built from fixed RGB numbers, and builds
 * a fresh bitmap of the full logo from its SVG resource on every read of Logo.
 */
using System.Drawing;
using PlayIt.Drawing;
using LanbeRix.Properties;

namespace LanbeRix
{
	/// <summary>
	/// The brand's colours, and its full logo.
	/// </summary>
	public static class BrandColors
	{
		public static readonly Color TorveVanRed = Color.FromArgb(226, 35, 61);
		public static readonly Color TorveVanRedHover = Color.FromArgb(196, 24, 48);
		public static readonly Color VeryLightGrey = Color.FromArgb(238, 238, 238);
		public static readonly Color LightGrey = Color.FromArgb(160, 160, 160);
		public static readonly Color DarkGrey = Color.FromArgb(90, 90, 90);
		public static readonly Color VeryDarkGrey = Color.FromArgb(46, 46, 46);
		public static readonly Color Green = Color.FromArgb(46, 170, 80);
		public static readonly Color Yellow = Color.FromArgb(232, 176, 0);

		/// <summary>
		/// Each state of the mic-live colours has an outer, an inner and a darker inner shade; the
		/// on state reuses the red and its hover shade.
		/// </summary>
		public static readonly Color MicLiveOffOuter = Color.FromArgb(230, 230, 230);
		public static readonly Color MicLiveOffInner = Color.FromArgb(200, 200, 200);
		public static readonly Color MicLiveOffInnerDark = Color.FromArgb(150, 150, 150);
		public static readonly Color MicLiveOnOuter = Color.FromArgb(250, 205, 211);
		public static readonly Color MicLiveOnInner = TorveVanRed;
		public static readonly Color MicLiveOnInnerDark = TorveVanRedHover;

		/// <summary>
		/// Static fields initialise in text order, so these aliases must stay below the colours
		/// they copy; moved above them, they would copy an empty Color.
		/// </summary>
		public static readonly Color HighLevel = TorveVanRed;
		public static readonly Color MidLevel = Yellow;
		public static readonly Color LowLevel = Green;

		/// <summary>
		/// A new bitmap of the full logo on each read, so each screen owns its copy.
		/// </summary>
		public static Bitmap Logo => Resources.R_CO_LOGO_FULL.ToSvg().Draw();
	}
}
