/*
 * Lays out a centered station-picking screen and binds its controls to a StationsScreenModel. The
 * constructor applies brand images, fonts and colours; every resize recenters the dropdown and
 * stacks the label, logo and continue button around it; SetModel wires visibility, text, clicks
 * and the dropdown's model and height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanbeRix.Properties;
using PlayIt.Common.UI.Extensions;
using LanbeRix.CustomControls;
using System.Windows.Forms.VisualStyles;
using PlayIt.Common.UI;
using PlayIt.Common.Utils.Extensions;
using PlayIt.Drawing;
using PlayIt.Drawing.Icons;
using PlayIt.Common.UI.ModelControlData;

namespace LanbeRix.Screens {
	public partial class StationsScreen : UserControl, IModelledControl<StationsScreenModel> {
		private readonly Bitmap m_logoBackgroundImage = BrandColors.Logo;

		public StationsScreen() {
			InitializeComponent();

			var arrowColor = BrandColors.LightGrey;
			// Tints the back-arrow SVG with the same grey as the sign-out text, then draws it to a
			// bitmap.
			m_arrow.Image = new SvgImage(Resources.R_CO_BACK.ToSvg()).CreateOverlaidImage(arrowColor).Image.Draw();
			m_signOutLabel.Text = "Sign out";
			m_signOutLabel.ForeColor = arrowColor;
			m_signOutLabel.Font = new Font(BrandFonts.BrownLight, 11);

			m_selectLabel.Font = new Font(BrandFonts.BrownBold, 12);

			m_logo.Image = m_logoBackgroundImage;

		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			_PositionControls();
		}

		private void _PositionControls() {
			int clientWidth = ClientSize.Width;
			int clientHeight = ClientSize.Height;

			// Centers the dropdown first, because each later control is placed relative to it.
			// With the designer size of 841x498 and a 375x45 dropdown, Top = 249 - 22 = 227 and
			// Left = 420 - 187 = 233.
			m_dropDown.Top = clientHeight / 2 - m_dropDown.Height / 2;
			m_dropDown.Left = clientWidth / 2 - m_dropDown.Width / 2;

			// The label sits 20px above the dropdown, the logo 50px above the label, and the
			// button 20px below the dropdown.
			m_selectLabel.Top = m_dropDown.Top - m_selectLabel.Height - 20;
			m_selectLabel.Left = clientWidth / 2 - m_selectLabel.Width / 2;

			m_logo.Top = m_selectLabel.Top - m_logo.Height - 50;
			m_logo.Left = clientWidth / 2 - m_logo.Width / 2;

			m_continueButton.Top = m_dropDown.Bottom + 20;
			m_continueButton.Left = clientWidth / 2 - m_continueButton.Width / 2;

			// Only the vertical position changes, centering the label on the arrow; its left edge
			// keeps the designer value.
			m_signOutLabel.Top = m_arrow.Top + m_arrow.Height / 2 - m_signOutLabel.Height / 2;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region IModelledControl<...> Members

		public void SetModel(StationsScreenModel model) {
			this.SetVisibleProperty(model.Visible);

			// We need to ensure the model has the correct position of the dropdown before we
			// window's resize event fires, so we detect clicks, then tell the model. Ugly I know.
			model.StationDropdown.OriginalRect.Value = m_dropDown.ClientRectangle;

			// Sign out label
			m_signOutLabel.SetTextProperty(model.SignOutLabel);
			m_signOutLabel.SetClick(model.ClickSignOut);
			// The label and the arrow both trigger the same sign-out action.
			m_arrow.SetClick(model.ClickSignOut);

			// Station dropdown.
			m_dropDown.SetModel(model.StationDropdown);
			// Height is bound after the dropdown gets its model.
			m_dropDown.SetHeightProperty(model.StationDropdown.Height);

			// Continue button
			m_continueButton.SetModel(model.ContinueButton);
			m_continueButton.SetVisibleProperty(model.ContinueButton.Visible);
		}

		#endregion
	}
}
