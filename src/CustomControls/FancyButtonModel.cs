/*
 * Draws a pill-shaped clickable button on a canvas. The model owns a single FancyButtonElement and
 * lays it out over its own rect. A click-and-hover helper on that element fires Click on left
 * clicks and flips the element's Hovering flag. The element keeps GDI+ brushes, a pen and a font,
 * rebuilds each one when its matching property changes, and paints the fill, outline and centered
 * text from them. Enabled switches the helper on and off and picks the cursor the element reports.
 */
namespace LanbeRix.CustomControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using PlayIt.Changeable;
    using PlayIt.Common;
    using PlayIt.Drawing;
    using PlayIt.Extensions;

    public class FancyButtonModel : CanvasControlModelBase
    {
        public ChangeableProperty<bool> Visible { get; } = new ChangeableProperty<bool>();
        /// <summary>
        /// Enabled starts true, and DisabledCursor is reported over the button while Enabled is
        /// false.
        /// </summary>
        public ChangeableProperty<bool> Enabled { get; } = new ChangeableProperty<bool>(true);
        public Cursor DisabledCursor { get; set; } = Cursors.No;

        public FancyButtonModel()
        {
            ButtonElement = new FancyButtonElement();

            // Left clicks on the element raise Click, and entering or leaving it sets Hovering,
            // which repaints the element with the hover brush.
            var clickAndHoverHelper = ClickAndHoverHelper.Create(ButtonElement, MouseButtons.Left);
            clickAndHoverHelper.AddClick(() => Click.Fire());
            clickAndHoverHelper.AddHover(o => o.Hovering.Value = true, o => o.Hovering.Value = false);

            // The handler follows later changes, and the next line copies the current value once,
            // so a button disabled before construction finishes also ignores clicks and hover.
            Enabled.Changed += (sender, args) => clickAndHoverHelper.Enabled = args.NewValue;
            clickAndHoverHelper.Enabled = Enabled;
            // When enabled, a true flag yields the hand cursor and false yields null; when
            // disabled, DisabledCursor is returned whatever the flag is.
            ButtonElement.OnCursor += b => Enabled ? b ? Cursors.Hand : null : DisabledCursor;
        }

        public event EventHandler Click;

        public FancyButtonElement ButtonElement { get; }

        protected override IEnumerable<CanvasElement> _GetElements()
        {
            // The only element always spans the model's whole rect.
            yield return ButtonElement.SetRectEx(_Rect);
        }

        public class FancyButtonElement : CanvasElement
        {
            public ChangeableProperty<bool> Hovering { get; }
            public ChangeableProperty<string> Text { get; }
            public ChangeableProperty<Color> BorderColor { get; }
            public ChangeableProperty<float> BorderWidth { get; }
            public ChangeableProperty<Color> TextColor { get; }
            public ChangeableProperty<Color> FillColor { get; }
            public ChangeableProperty<Color> HoverFillColor { get; }
            public ChangeableProperty<float> FontSize { get; }

            public FancyButtonElement() : base("Button")
            {
                // The resources are created up front with values that match the property defaults
                // below, so painting works before any property is set.
                m_fillBrush = new SolidBrush(BrandColors.TorveVanRed);
                m_hoverBrush = new SolidBrush(BrandColors.TorveVanRedHover);
                m_textBrush = new SolidBrush(Color.White);
                m_borderPen = new Pen(BrandColors.TorveVanRed);
                m_font = new Font(BrandFonts.BrownRegular, 12);

                Hovering = new ChangeableProperty<bool>();
                Text = new ChangeableProperty<string>();
                BorderColor = new ChangeableProperty<Color>(BrandColors.TorveVanRed);
                BorderWidth = new ChangeableProperty<float>(1f);
                TextColor = new ChangeableProperty<Color>(BrandColors.TorveVanRed);
                FillColor = new ChangeableProperty<Color>(BrandColors.TorveVanRed);
                HoverFillColor = new ChangeableProperty<Color>(BrandColors.TorveVanRedHover);
                FontSize = new ChangeableProperty<float>(12);

                // A hover change invalidates this element and asks the parent to redraw, so the
                // fill switches between the normal and hover brushes.
                Hovering.Changed += (sender, args) =>
                {
                    _Invalidate();
                    Parent.Redraw();
                };
                FillColor.Changed += (sender, args) =>
                {
                    // Each handler builds the replacement first and disposes the old object only
                    // after the field points at the new one, so a paint never picks up a disposed
                    // brush, pen or font.
                    var disposeMe = m_fillBrush;
                    m_fillBrush = new SolidBrush(args.NewValue);
                    disposeMe.Dispose();
                };
                HoverFillColor.Changed += (sender, args) =>
                {
                    var disposeMe = m_hoverBrush;
                    m_hoverBrush = new SolidBrush(args.NewValue);
                    disposeMe.Dispose();
                };
                TextColor.Changed += (sender, args) =>
                {
                    var disposeMe = m_textBrush;
                    m_textBrush = new SolidBrush(args.NewValue);
                    disposeMe.Dispose();
                };
                BorderColor.Changed += (sender, args) =>
                {
                    var disposeMe = m_borderPen;
                    // The new pen reads the current BorderWidth and uses inset alignment, which
                    // keeps the stroke inside the rounded outline.
                    m_borderPen = new Pen(args.NewValue, BorderWidth) { Alignment = PenAlignment.Inset };
                    disposeMe.Dispose();
                };
                FontSize.Changed += (sender, args) =>
                {
                    var disposeMe = m_font;
                    m_font = new Font(BrandFonts.BrownRegular, FontSize);
                    disposeMe.Dispose();
                };

                // Text is read at paint time, so a change only needs a redraw and no resources are
                // rebuilt.
                AnyChanged.These(Text).Then(Redraw);
            }

            protected override void _PaintBackground(Graphics g)
            {
                // A zero or negative height would give a zero radius and an empty shape, so
                // nothing is painted.
                if (_Rect.Height <= 0)
                    return;

                using (new GraphicsSmoothing(g, true))
                {
                    // Subtracting one from width and height keeps the right and bottom edges
                    // inside the rect. A radius of half the height turns the short sides into
                    // semicircles; for example, a 40-pixel-tall button gets a radius of 20.
                    g.FillRoundedRectangle(Hovering ? m_hoverBrush : m_fillBrush, 0, 0, _Rect.Width - 1, _Rect.Height - 1, _Rect.Height / 2);
                    g.DrawRoundedRectangle(m_borderPen, 0, 0, _Rect.Width - 1, _Rect.Height - 1, _Rect.Height / 2);

                    // Centering on both axes places the text in the middle of the full rect, and
                    // the format is disposed once the string is drawn.
                    var format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    g.DrawString(Text, m_font, m_textBrush, new RectangleF(0, 0, _Rect.Width, _Rect.Height), format);
                    format.Dispose();
                }
            }

            private SolidBrush m_fillBrush;
            private SolidBrush m_hoverBrush;
            private SolidBrush m_textBrush;
            private Pen m_borderPen;
            private Font m_font;
        }
    }
}
