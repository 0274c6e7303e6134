/*
 * Shows a centered logo above a label whose text comes from a LoadingScreenModel and gains zero to
 * three trailing dots on each designer-configured timer tick. SetModel stores the model and
 * applies its visibility and text. Each tick and each visibility change rebuilds the label text
 * from the stored model. Resizes and visibility changes re-center the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Common.UI;
using PlayIt.Common.UI.Extensions;

namespace LanbeRix.Screens
{
    public partial class LoadingScreen : UserControl, IModelledControl<LoadingScreenModel>
    {
        private readonly Bitmap m_logoBackgroundImage = BrandColors.Logo;
        private LoadingScreenModel m_model;
        private int                m_dotCount = 0;

        public LoadingScreen()
        {
            InitializeComponent();

            const int FONT_SIZE = 12;
            var font = new Font(BrandFonts.BrownRegular, FONT_SIZE);
            m_textLabel.Font = font;
            m_logo.Image = m_logoBackgroundImage;

            // The timer runs only while the control is visible, so the dots animate only on
            // screen.
            VisibleChanged += (sender, args) =>
            {
                timer1.Enabled = Visible;
                _UpdateText();
                _PositionControls();
            };
            // Has no effect until SetModel supplies a model, because _UpdateText returns early
            // while m_model is null.
            _UpdateText();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _PositionControls();
        }

        public void SetModel(LoadingScreenModel model)
        {
            m_model              = model;
            this.SetVisibleProperty(model.Visible);
            m_textLabel.Text     = model.Text.Value;

            _UpdateText();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Cycles 0, 1, 2, 3, 0: a count of 3 becomes (3+1)%4 = 0, which drops the dots again.
            m_dotCount = (m_dotCount + 1)%4;
            _UpdateText();
        }

        private void _UpdateText()
        {
            var model = m_model;
            if (model == null)
            {
                return;
            }

            // For example, "Signing in" with m_dotCount 2 becomes "Signing in..".
            m_textLabel.Text = model.Text.Value + new string('.', m_dotCount);
        }

        private void _PositionControls()
        {
            var width  = ClientSize.Width;
            var height = ClientSize.Height;

            // Only the label's Top is set here; its width follows the left and right anchors. With
            // height 498 and label height 29, Top = 249 - 14 = 235.
            m_textLabel.Top = height / 2 - m_textLabel.Height / 2;

            // The logo sits 10 px above the label and is centered horizontally.
            m_logo.Top  = m_textLabel.Top - m_logo.Height - 10;
            m_logo.Left = width / 2 - m_logo.Width / 2;
        }
    }
}
