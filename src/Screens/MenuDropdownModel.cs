/*
 * Draws the menu as a white, bordered background with one clickable row per item, stacked from top
 * to bottom. Clicking a row raises ItemClicked with that item's text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Changeable;
using PlayIt.Drawing;
using PlayIt.Interfaces;
using PlayIt.Extensions;
using PlayIt.Mobile;

namespace LanbeRix.Screens
{
	public class MenuDropdownModel : CanvasControlModelBase
	{
		public event EventHandler<EventArgs<string>> ItemClicked;

		protected override System.Collections.Generic.IEnumerable<CanvasElement> _GetElements()
		{
			yield return _Element("Background", _CreateBackground)
				.SetRect(_Rect);

			var menuItems = new[] {"Settings", "Sign Out"};

			// Rows share the height evenly: a rect 60 high with two items gives rows of 30 at
			// offsets 0 and 30.
			var eachHeight = _Rect.Height/menuItems.Length;
			
			var offset = 0F;

			foreach (var menuItem in menuItems)
			{
				yield return
					_Element("MenuItemBack_" + menuItem, () =>
					{
						var result = new RectangleElement("MenuItemBack");
						
						// Hover tints the row and leaving clears the tint, each followed by a
						// redraw; each click lambda captures its own iteration's item, so every
						// row reports its own text.
						ClickAndHoverHelper.Create(result, MouseButtons.Left).AddClick(() =>
						{
							ItemClicked.Fire(this, new EventArgs<string>(menuItem));
						}).AddHover(o =>
						{
							o.SetProperty(x => x.FillColor, BrandColors.VeryLightGrey);
							Redraw();
						}, o =>
						{
							o.SetProperty(x => x.FillColor, Color.Transparent);
							Redraw();
						});

						return result;
					})
						.SetProperty(o => o.BorderColor, Color.Silver)
						.SetRect(new RectangleF(_Rect.X, _Rect.Y + offset, _Rect.Width, eachHeight));

				// The text sits 5 in from each side of its row and is centred vertically.
				yield return
					_Element("MenuItemText_" + menuItem, () => new TextElement("MenuItemText")
						.SetAlignment(StringAlignment.Near)
						.SetVerticalAlignment(StringAlignment.Center)
						.SetRenderMethod(TextElement.RenderMethod.Gdi)
						.SetFontFamily(BrandFonts.GTHaptikRegular))
						.SetText(menuItem)
						.SetRect(new RectangleF(_Rect.X + 5, _Rect.Y + offset, _Rect.Width - 10, eachHeight));

				offset += eachHeight;
			}
		}

		private RectangleElement _CreateBackground()
		{
			return new RectangleElement("Background")
			{
				BorderColor = {Value = Color.Silver},
				FillColor = {Value = Color.White}
			};
		}
	}
}
