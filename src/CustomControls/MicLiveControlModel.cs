/*
 * Draws a mic on/off button with a live level fill, redrawn on every tick of a multimedia timer.
 * MicLiveElement paints an outer and an inner circle and fills the inner circle from the bottom in
 * proportion to a decaying peak of the mic level. It then draws a mic icon, a "Mic Live" or "Mic
 * Off" label and an indicator dot at the right edge. Clicking the circle flips On and redraws. The
 * element is exposed so that hosting code can reach On.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Changeable;
using PlayIt.Common.UI.Extensions;
using PlayIt.Drawing;
using PlayIt.Extensions;

namespace LanbeRix.CustomControls
{
	public class MicLiveControlModel : CanvasControlModelBase, IDisposable
	{
		#region Private Fields

		private readonly PlayIt.Common.MultimediaTimer m_multimediaTimer;

		#endregion

		#region Public Properties

		public MicLiveElement MicLive { get; }

		#endregion

		#region Public Constructors

		public MicLiveControlModel(Func<float> getMicLevel)
		{
			MicLive = new MicLiveElement(getMicLevel);
			m_multimediaTimer = new PlayIt.Common.MultimediaTimer(50);
			m_multimediaTimer.AddHandler(this, TimerChangeReasons.TimeChanged, (sender, args) =>
			{
				Redraw();
			});
			m_multimediaTimer.Start();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Stops the redraw timer, for when the hosting control goes away.
		/// </summary>
		public void Dispose()
		{
			// Redraws stop only once this is called.
			m_multimediaTimer.Stop();
		}
		#endregion

		#region Private Methods

		protected override IEnumerable<CanvasElement> _GetElements()
		{
			yield return MicLive.SetRectEx(_Rect);
		}
		#endregion

		public class MicLiveElement : CanvasElement
		{
			#region Private Fields

			private readonly Func<float> m_getMicLevel;

			private readonly Brush m_outerOffBrush;
			private readonly Brush m_innerOffBrush;
			private readonly Brush m_outerOnBrush;
			private readonly Brush m_innerOnBrush;

			private readonly RectangleElement m_clickableRegion;
			private readonly Font m_font;
			private readonly Brush m_textBrush;

			private readonly Bitmap m_onImage;
			private readonly Bitmap m_offImage;

			private readonly SolidBrush m_levelsOnBrush;
			private readonly SolidBrush m_levelsOffBrush;

			private PeakLevel m_peakLevel = new PeakLevel(0, 0);

			#endregion

			#region Public Properties

			public ChangeableProperty<bool> On { get; } = new ChangeableProperty<bool>(false);

			#endregion

			#region Public Constructors

			public MicLiveElement(Func<float> getMicLevel)
				: base("MicLive")
			{
				m_getMicLevel = getMicLevel;
				m_outerOffBrush = new SolidBrush(BrandColors.MicLiveOffOuter);
				m_innerOffBrush = new SolidBrush(BrandColors.MicLiveOffInner);
				m_outerOnBrush = new SolidBrush(BrandColors.MicLiveOnOuter);
				m_innerOnBrush = new SolidBrush(BrandColors.MicLiveOnInner);

				m_levelsOnBrush = new SolidBrush(BrandColors.MicLiveOnInnerDark);
				m_levelsOffBrush = new SolidBrush(BrandColors.MicLiveOffInnerDark);

				m_textBrush = new SolidBrush(BrandColors.LightGrey);

				m_clickableRegion = new RectangleElement("Clickable");

				m_font = new Font(BrandFonts.BrownLight, 11f);

				// The SVG resources are rendered to bitmaps once, here, rather than on every
				// paint.
				m_onImage = Properties.Resources.R_CO_MIC_02.ToSvg().Draw();
				m_offImage = Properties.Resources.R_CO_MIC_01.ToSvg().Draw();

				var overlayHelper = ClickAndHoverHelper.Create(m_clickableRegion, MouseButtons.Left);
				overlayHelper.AddClick(() =>
				{
					On.Value = !On.Value;

					Redraw();
				});
			}
			#endregion

			#region Protected Methods

			protected override IEnumerable<CanvasElement> _GetSubElements()
			{
				// The clickable region is returned as a sub-element so that hit testing can see
				// it. Its bounds are set only in _PaintBackground, so clicks follow the circle as
				// it was last painted.
				yield return m_clickableRegion;
			}
			protected override void _PaintBackground(Graphics g)
			{
				using (new GraphicsSmoothing(g))
				{
					var middleY = _Rect.GetMiddleY();
					var outerOuterTop = _Rect.Top;
					// The outer circle is a square with side _Rect.Height, centred horizontally in
					// the control.
					var outerLeft = _Rect.Left + _Rect.Width / 2 - _Rect.Height / 2;

					var outerOuterRect = new RectangleF(outerLeft, outerOuterTop, _Rect.Height, _Rect.Height);

					g.FillEllipse(On ? m_outerOnBrush : m_outerOffBrush, outerOuterRect);

					m_clickableRegion.SetRectEx(outerOuterRect);

					var insetToInner = 4.5f;

					// An inset of 4.5 on each side turns a 40-unit circle into a 31-unit inner
					// circle.
					var innerRect = new RectangleF(outerLeft + insetToInner, outerOuterTop + insetToInner, _Rect.Height - insetToInner * 2, _Rect.Height - insetToInner * 2);

					g.FillEllipse(On ? m_innerOnBrush : m_innerOffBrush, innerRect);

					var level = m_getMicLevel.Invoke();

					if (level > m_peakLevel.CalculateLevel(DateTime.UtcNow.Ticks))
					{
						m_peakLevel = new PeakLevel(level, DateTime.UtcNow.Ticks);
					}

					level = m_peakLevel.CalculateLevel(DateTime.UtcNow.Ticks);

					// The clip keeps only the bottom fraction of the inner circle, equal to the
					// level. With an inner height of 31 and a level of 0.25, the fill covers the
					// bottom 7.75 units.
					using (new GraphicsClip(g, new RectangleF(innerRect.Left, innerRect.Top + innerRect.Height * (1 - level), innerRect.Width, innerRect.Height * level)))
					{
						g.FillEllipse(On ? m_levelsOnBrush : m_levelsOffBrush, innerRect.Left, innerRect.Top, innerRect.Width, innerRect.Height);
					}

					var img = On ? m_onImage : m_offImage;
					var imgHeight = 14f;
					// The icon is drawn 14 high. Its width is scaled against the on image's
					// height, so a 20 by 28 image becomes 10 wide.
					var imgWidth = img.Width / (float)m_onImage.Height * imgHeight;
					g.DrawImage(img, new RectangleF(outerOuterRect.Left + outerOuterRect.Width / 2 - imgWidth / 2, outerOuterRect.Top + outerOuterRect.Height / 2 - imgHeight / 2, imgWidth, imgHeight));

					var text = On ? "Mic Live" : "Mic Off";
					var textWidth = 60f;
					var indicatorSize = 14f;
					// The label sits in a 60-wide slot, 5 units left of the 14-unit indicator dot,
					// with its top 10 above the vertical middle.
					var textLeft = _Rect.Right - indicatorSize - textWidth - 5f;
					var textTop = middleY - 10f;

					g.DrawString(text, m_font, m_textBrush, textLeft, textTop);

					g.FillEllipse(On ? m_innerOnBrush : m_innerOffBrush, new RectangleF(_Rect.Right - indicatorSize, middleY - indicatorSize / 2, indicatorSize, indicatorSize));
				}
			}
			#endregion
		}
	}
}
