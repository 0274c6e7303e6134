/*
 * Draws a stereo level meter. A multimedia timer triggers Redraw on every tick. Each paint reads
 * the left and right levels from the supplied callback and holds each channel's peak through
 * PeakLevel decay. It then draws two columns of 11 dots, lighting them from the bottom up.
 * PeakLevel is also used by the mic control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PlayIt.Common;
using PlayIt.Drawing;

namespace LanbeRix.CustomControls
{
	public class LevelsControlModel : CanvasControlModelBase, IDisposable
	{
		#region Private Fields

		private readonly CanvasElement m_levelsElement;
		private readonly PlayIt.Common.MultimediaTimer m_multimediaTimer;

		#endregion

		#region Constructor

		public LevelsControlModel(Func<float[]> getLevels)
		{
			m_levelsElement = new LevelsElement(getLevels);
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

		#region Protected Methods

		protected override IEnumerable<CanvasElement> _GetElements()
		{
			yield return m_levelsElement.SetRectEx(_Rect);
		}
		#endregion

		private class LevelsElement : CanvasElement
		{
			#region Private Fields

			private readonly Func<float[]> m_getLevels;

			private readonly Font m_font;
			private readonly SolidBrush m_textBrush;

			private readonly SolidBrush m_highBrush;
			private readonly SolidBrush m_midBrush;
			private readonly SolidBrush m_lowBrush;

			private readonly SolidBrush m_highOffBrush;
			private readonly SolidBrush m_midOffBrush;
			private readonly SolidBrush m_lowOffBrush;

			/// <summary>
			/// The peaks start at level 0 at tick 0, so the first real reading always replaces
			/// them.
			/// </summary>
			private PeakLevel m_peakLevelLeft = new PeakLevel(0, 0);
			private PeakLevel m_peakLevelRight = new PeakLevel(0, 0);

			#endregion

			#region Public Constructors

			public LevelsElement(Func<float[]> getLevels)
				: base("Levels")
			{
				m_getLevels = getLevels;
				m_font = new Font(BrandFonts.BrownLight, 12f);
				m_textBrush = new SolidBrush(BrandColors.VeryLightGrey);

				m_highBrush = new SolidBrush(BrandColors.HighLevel);
				m_midBrush = new SolidBrush(BrandColors.MidLevel);
				m_lowBrush = new SolidBrush(BrandColors.LowLevel);

				m_highOffBrush = new SolidBrush(_Darken(BrandColors.HighLevel));
				m_midOffBrush = new SolidBrush(_Darken(BrandColors.MidLevel));
				m_lowOffBrush = new SolidBrush(_Darken(BrandColors.LowLevel));
			}
			#endregion

			#region Private Methods

			/// <summary>
			/// Keeps the colour's hue and saturation and fixes its brightness at 0.5, giving the
			/// unlit version of each dot colour.
			/// </summary>
			private Color _Darken(Color color)
			{
				var hsb = HsbColor.FromRGB(color);
				hsb.Brightness = 0.5f;
				return hsb.ToRGB();
			}

			protected override void _PaintBackground(Graphics g)
			{
				// Row 0 is the top row. Rows 0 and 1 use the high colours, row 2 the mid colours,
				// and rows 3 to 10 the low colours. A dot is lit only when the level is strictly
				// above its row threshold.
				SolidBrush getBrush(double level, float targetLevel, int row)
				{
					if (level <= targetLevel)
					{
						if (row < 2)
							return m_highOffBrush;
						return row < 3 ? m_midOffBrush : m_lowOffBrush;
					}

					if (row < 2)
						return m_highBrush;
					return row < 3 ? m_midBrush : m_lowBrush;
				}

				using (new PlayIt.Drawing.GraphicsSmoothing(g))
				{
					g.Clear(BrandColors.DarkGrey);

					var stringFormat = new StringFormat()
					{
						Alignment = StringAlignment.Center,
						LineAlignment = StringAlignment.Center
					};

					var titleHeightRatio = 0.2f;

					var rect = _Rect;

					g.DrawString("Levels", m_font, m_textBrush, new RectangleF(0, 0, rect.Width, rect.Height * titleHeightRatio), stringFormat);
					stringFormat.Dispose();

					var diameter = 8f;
					var rows = 11;
					var width = diameter * 5;
					// The title takes the top 20 percent and the dots take the next 70 percent.
					// The columns are five diameters wide, which gives two 8-unit columns with 24
					// between them.
					var levelsRect = new RectangleF(rect.Width / 2 - width / 2, rect.Height * titleHeightRatio, width, rect.Height * 0.7f);

					float totalDotHeight = diameter * rows;

					// Example: a height of 200 gives a levels area of 140. The 11 dots take 88,
					// leaving (140 - 88) / 10 = 5.2 between rows. A shorter control makes the gap
					// negative, and the dots then overlap.
					var blankSpace = (levelsRect.Height - totalDotHeight) / (rows - 1);

					float x;
					float y = levelsRect.Y;

					// The callback must return at least two values, left then right. A shorter
					// array throws.
					var levels = m_getLevels.Invoke();
					var left = levels[0];
					var right = levels[1];

					// A new peak is stored only when the raw reading beats the decayed peak.
					// Otherwise the decaying value is what gets shown.
					if (left > m_peakLevelLeft.CalculateLevel(DateTime.UtcNow.Ticks))
					{
						m_peakLevelLeft = new PeakLevel(left, DateTime.UtcNow.Ticks);
					}

					left = m_peakLevelLeft.CalculateLevel(DateTime.UtcNow.Ticks);

					if (right > m_peakLevelRight.CalculateLevel(DateTime.UtcNow.Ticks))
					{
						m_peakLevelRight = new PeakLevel(right, DateTime.UtcNow.Ticks);
					}

					right = m_peakLevelRight.CalculateLevel(DateTime.UtcNow.Ticks);

					for (int i = 0; i < rows; i++)
					{
						var levelIncrement = 1f / rows;
						// Row i lights above (10 - i) / 11. The top row needs more than 0.909, and
						// the bottom row needs anything above 0. A level of 0.5 lights rows 5 to
						// 10, which is 6 dots.
						var targetLevel = (rows - i - 1) * levelIncrement;

						for (int channel = 0; channel < 2; channel++)
						{
							var level = channel == 0 ? left : right;

							var brush = getBrush(level, targetLevel, i);

							x = channel == 0 ? levelsRect.Left : levelsRect.Right - diameter;

							g.FillEllipse(brush, x, y, diameter, diameter);
						}

						y += diameter + blankSpace;
					}
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Holds a level and the tick at which it was captured, and reports how far that level has
	/// fallen since then.
	/// </summary>
	public class PeakLevel
	{
		private readonly float m_level;
		private readonly long m_whenTicks;

		public PeakLevel(float level, long whenTicks)
		{
			m_level = level;
			m_whenTicks = whenTicks;
		}

		public float CalculateLevel(long nowTicks)
		{
			// DateTime ticks are 100 ns, so dividing by 10,000 gives whole milliseconds through
			// integer division.
			var timePassedMS = (nowTicks - m_whenTicks) / 10000;

			var startValue = 1f;
			var distance = 0 - startValue;
			var duration = 1000f / 4;

			// This evaluates to m_level - 2^(10 * (t / 250 - 1)). At 0 ms only about 0.001 is
			// subtracted, at 125 ms 0.031, and at 250 ms a full 1. A peak therefore holds almost
			// flat, then drops to zero within a quarter second for any level up to 1.
			var output = _ExpoEaseIn(timePassedMS, m_level, distance, duration);
			
			// The clamp keeps the decayed level from going below zero. Values above 1 are not
			// capped here.
			return Math.Max(0, output);
		}

		private float _CubicEaseIn(float timePassed, float startValue, float distance, float duration)
		{
			var change = distance;
			var timePassedRatio = timePassed / duration;
			return change * (timePassedRatio) * timePassedRatio * timePassedRatio + startValue;
		}

		private float _ExpoEaseIn(float timePassed, float startValue, float distance, float duration)
		{
			return distance * (float)Math.Pow(2, 10 * (timePassed / duration - 1)) + startValue;
		}
	}
}
