/*
 * Draws a toggle labelled "Connect Automatically". A white circle sits to the left of the centred
 * text, and a green dot inside the circle is visible while Checked is true. An invisible overlay
 * covers both the circle and the text, and a left click on it flips Checked and redraws.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Changeable;
using PlayIt.Drawing;

namespace LanbeRix.CustomControls
{
	public class FancyRadioButtonModel : CanvasControlModelBase
	{
		private readonly RectangleElement m_overlay;

		public ChangeableProperty<bool> Checked { get; } = new ChangeableProperty<bool>(false);

		public FancyRadioButtonModel()
		{
			m_overlay = new RectangleElement("Overlay");

			var overlayHelper = ClickAndHoverHelper.Create(m_overlay, MouseButtons.Left);
			overlayHelper.AddClick(() =>
			{
				Checked.Value = !Checked.Value;

				// Invalidation is needed so that _GetElements runs again and the fill's visibility
				// picks up the new Checked value.
				_InvalidateAll();
				Redraw();
			});
		}

		protected override IEnumerable<CanvasElement> _GetElements()
		{
			var text = _Element("Text", () => new TextElement("Text"))
				.SetText("Connect Automatically")
				.SetAlignment(StringAlignment.Center)
				.SetVerticalAlignment(StringAlignment.Center)
				.SetFontSize(10)
				.SetRenderMethod(TextElement.RenderMethod.ClearType)
				.SetFontFamily(BrandFonts.BrownRegular)
				.SetForeColor(BrandColors.LightGrey);

			var measure = text.MeasureUnconstrained();
			measure = SizeF.Add(measure, new SizeF(10, 0));

			var buttonWidth = _Rect.Height - 2;
			var margin = 4f;
			// The text width is the measured width plus 10 padding. The text is centred, then
			// shifted right by buttonWidth + margin / 2 so that circle, gap and text sit roughly
			// centred together. Example: with left 0, width 200, height 22 and a measured width of
			// 140, buttonWidth is 20 and the text starts at 100 - 70 + 22 = 52.
			var textRect = new RectangleF(_Rect.Left + _Rect.Width / 2 - measure.Width / 2 + (buttonWidth + margin / 2), _Rect.Top, measure.Width, _Rect.Height);

			yield return text.SetRect(textRect);

			var backElement = _Element("ButtonBack", () => new EllipseElement("ButtonBack"));
			backElement.FillColor.Value = Color.White;
			backElement.StrokeColor.Value = BrandColors.LightGrey;
			backElement.StrokeWidth.Value = 1;

			// The circle ends margin units before the text. In the example above it spans 28 to
			// 48.
			var backRect = new RectangleF(textRect.Left - margin - buttonWidth, _Rect.Top + 1, buttonWidth, buttonWidth);

			yield return backElement.SetRectEx(backRect);

			var fillElement = _Element("ButtonFill", () => new EllipseElement("ButtonFill"));
			fillElement.FillColor.Value = BrandColors.Green;
			fillElement.Visible.Value = Checked;

			var fillRect = backRect;
			// The dot is inset by 4 on every side, so a 20-unit circle gets a 12-unit dot.
			fillRect.Inflate(-margin, -margin);

			yield return fillElement.SetRectEx(fillRect);
			
			// The overlay runs from the circle's left edge to the text's right edge, so clicking
			// the label also toggles the control.
			yield return m_overlay.SetRectEx(new RectangleF(backRect.Left, textRect.Y, textRect.Right - backRect.Left, textRect.Height));

		}
	}
}
