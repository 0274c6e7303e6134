/*
 * Lays out a welcome screen with a logo, a label, a sign-in button, a prompt label and a link.
 * Every control is centered horizontally, and each is placed vertically relative to the middle of
 * the client area. The constructor applies brand colors and one shared font, and it renders the
 * logo bitmap. SetModel binds the control's visibility, the button's model and the link's click
 * action. Every resize repeats the layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Common.UI;
using PlayIt.Common.UI.Extensions;
using PlayIt.Drawing;
using LanbeRix.Properties;

namespace LanbeRix.Screens
{
    public partial class WelcomeScreen : UserControl, IModelledControl<WelcomeScreenModel>
    {
        /// <summary>
        /// The logo is rendered once per instance, from an SVG resource, when the control is
        /// constructed.
        /// </summary>
        private readonly Bitmap m_logoBackgroundImage = Resources.R_CO_LOGO_FULL.ToSvg().Draw();

        public WelcomeScreen()
        {
            InitializeComponent();

            const int FONT_SIZE = 12;
            // A single Font instance is shared by the three text controls below.
            var font = new Font(BrandFonts.BrownRegular, FONT_SIZE);
            m_broadcasterLabel.ForeColor = BrandColors.VeryDarkGrey;
            m_broadcasterLabel.Font = font;

            m_dontHaveAccountYetLabel.ForeColor = BrandColors.VeryDarkGrey;
            m_dontHaveAccountYetLabel.Font = font;

            m_tryTorveVanForFreeLink.ForeColor = BrandColors.TorveVanRed;
            m_tryTorveVanForFreeLink.LinkColor = BrandColors.TorveVanRed;
            m_tryTorveVanForFreeLink.LinkBehavior = LinkBehavior.HoverUnderline;
            m_tryTorveVanForFreeLink.Font = font;

            m_logo.Image = m_logoBackgroundImage;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _PositionControls();
        }

        public void SetModel(WelcomeScreenModel model)
        {
            this.SetVisibleProperty(model.Visible);
            m_signInButton.SetModel(model.SignInButton);

            m_tryTorveVanForFreeLink.SetClick(model.ClickTryLink);
        }

        private void _PositionControls()
        {
            var width  = ClientSize.Width;
            var height = ClientSize.Height;

            // The label and logo block sits this far above the middle, and the prompt label starts
            // this far below it.
            const int VERTICAL_OFFSET = 50;

            // With height 498 and label height 18, Top = 249 - 18 - 50 = 181, so the label's
            // bottom sits 50 px above the middle.
            m_broadcasterLabel.Top = height / 2 - m_broadcasterLabel.Height - VERTICAL_OFFSET;
            m_broadcasterLabel.Left = width / 2 - m_broadcasterLabel.Width / 2;

            // The logo is placed 10 px above the label's top.
            m_logo.Top  = m_broadcasterLabel.Top - m_logo.Height - 10;
            m_logo.Left = width / 2 - m_logo.Width / 2;

            // The button is centered both ways. With width 841 and button width 240, Left = 420 -
            // 120 = 300.
            m_signInButton.Top = height / 2 - m_signInButton.Height / 2;
            m_signInButton.Left = width / 2 - m_signInButton.Width / 2;

            m_dontHaveAccountYetLabel.Top = height / 2 + VERTICAL_OFFSET;
            m_dontHaveAccountYetLabel.Left = width / 2 - m_dontHaveAccountYetLabel.Width / 2;

            // The link's top is 5 px above the prompt's bottom, so the two overlap slightly.
            m_tryTorveVanForFreeLink.Top  = m_dontHaveAccountYetLabel.Bottom - 5;
            m_tryTorveVanForFreeLink.Left = width / 2 - m_tryTorveVanForFreeLink.Width / 2;
        }
    }
}
