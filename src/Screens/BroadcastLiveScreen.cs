/*
 * Shows the live-broadcast screen. The constructor builds the designer controls, restyles them
 * with brand fonts, colours and SVG icons, wires the relayout triggers and registers the control
 * as a message filter. SetModel then binds each control's text, visibility, clicks and child
 * models to the screen model. SetModel must run before the filter receives a mouse-up or key-down,
 * because PreFilterMessage writes through m_model. _PositionControls computes the whole layout
 * from the current sizes of the logo, menu icon and Panel1.
 */
using System.Windows.Forms;
using PlayIt.Common.UI;

namespace LanbeRix.Screens
{
    using System.Drawing;
    using PlayIt.Common.UI.Extensions;
    using PlayIt.Common.UI.Models;
    using PlayIt.Drawing;
    using PlayIt.Drawing.Icons;
    using PlayIt.Extensions;
    using Properties;

    public partial class BroadcastLiveScreen : UserControl, IModelledControl<BroadcastLiveScreenModel>, IMessageFilter
    {
        /// <summary>
        /// Assigned by SetModel; the Dispose override in the designer part disposes its MicLive and
        /// Levels models when it is non-null.
        /// </summary>
        private BroadcastLiveScreenModel m_model;

        public BroadcastLiveScreen()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            var labelColor = BrandColors.LightGrey;

            // The icon is rendered at the picture box's designer size, 50 by 50.
            m_torveVanIco.Image = DrawingHelpers.CreateSmoothIcon(m_torveVanIco.Width, m_torveVanIco.Height);
            m_returnToStationsArrow.Image = new SvgImage(Resources.R_CO_BACK.ToSvg()).CreateOverlaidImage(labelColor).Image.Draw();

            m_returnToStationsLabel.Text = "Return to stations";
            m_returnToStationsLabel.ForeColor = labelColor;
            m_returnToStationsLabel.Font = new Font(BrandFonts.BrownLight, 11);

            Color menuIconColor = BrandColors.VeryDarkGrey;
            m_menu.Image = new SvgImage(Resources.R_CO_OPTIONS.ToSvg()).CreateOverlaidImage(menuIconColor).Image.Draw();

            m_stationName.ForeColor = menuIconColor;
            m_stationName.Font = new Font(BrandFonts.BrownRegular, 12);

            m_broadcastingStatusLabel.Font = new Font(BrandFonts.BrownLight, 18);
            m_broadcastingStatusLabel.ForeColor = BrandColors.TorveVanRed;

            m_timeRemainingLabel.Font = new Font(BrandFonts.BrownLight, 11);
            m_timeRemainingLabel.ForeColor = labelColor;

            m_timeRemaining.Font = new Font(BrandFonts.Open24Display, 36);
            m_timeRemaining.ForeColor = BrandColors.VeryDarkGrey;

            m_trackInformationLabel.Font = new Font(BrandFonts.BrownLight, 10);
            m_trackInformationLabel.ForeColor = labelColor;

            m_trackInformationTextBox.Font = new Font(BrandFonts.BrownLight, 10);

            // Relayout also runs when the control is shown and when the AutoSize station name
            // changes width, because the name is right-aligned against the menu icon.
            VisibleChanged += (sender, args) => _PositionControls();
            m_stationName.SizeChanged += (sender, args) => _PositionControls();
            m_split.Panel2.BackColor = BrandColors.VeryDarkGrey;

            // The track text box's width depends on whether the send button is visible, so a
            // visibility change needs a relayout.
            m_sendButton.VisibleChanged += (sender, args) => _PositionControls();

            // Registers this control as an IMessageFilter through ControlHelpers, so
            // PreFilterMessage handles the messages it receives.
            ControlHelpers.AddMessageFilter(this);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            _PositionControls();
        }

        public void SetModel(BroadcastLiveScreenModel model)
        {
            m_model = model;
            this.SetVisibleProperty(model.Visible);

            m_returnToStationsArrow.SetClick(model.ClickReturnToStations);
            m_returnToStationsArrow.SetVisibleProperty(model.ReturnToStationsVisible);
            m_returnToStationsLabel.SetClick(model.ClickReturnToStations);
            m_returnToStationsLabel.SetVisibleProperty(model.ReturnToStationsVisible);

            m_stationIcon.SetImageProperty(model.StationIcon);

            m_stationName.SetTextProperty(model.StationName);

            m_menu.SetClick(model.ClickMenuButton);

            m_broadcastingStatusLabel.SetTextProperty(model.BroadcastingStatusText);
            m_broadcastingStatusLabel.SetForeColorProperty(model.BroadcastingStatusColor);

            m_timeRemainingLabel.SetTextProperty(model.TimeRemainingLabelText);
            m_timeRemaining.SetTextProperty(model.TimeRemainingText);
            m_timeRemaining.SetVisibleProperty(model.TimeRemainingVisible);

            m_levels.SetModel(model.Levels);

            m_micLive.SetModel(model.MicLive);
            m_connectButton.SetModel(model.ConnectButton);
            m_connectAutomatically.SetModel(model.ConnectAutomatically);

            m_menuDropdown.SetModel(model.MenuDropdown);
            m_menuDropdown.SetVisibleProperty(model.MenuDropdownShown);

            // Centres the panel on Panel1. With the designer's splitter distance of 732 and a
            // panel width of 587, Left is 366 - 293 = 73. _PositionControls later replaces this
            // value.
            m_trackInformationPanel.Left = m_split.Panel1.Width / 2 - m_trackInformationPanel.Width / 2;

            // Caps the length before the model's text is bound.
            m_trackInformationTextBox.MaxLength = Env.MaxMetadataLength;
            m_trackInformationTextBox.SetModel(model.TrackInformation);
            m_sendButton.SetModel(model.SendTrackInformationButton);
            m_sendButton.SetVisibleProperty(model.SendTrackInformationButton.Visible);

            // Each time the model raises this event, the dialog is built from a new SettingsForm.
            model.ShouldShowSettingsForm += ModelEventHandler.ForDialog(() => new SettingsForm());
        }

        public bool PreFilterMessage(ref Message m)
        {
            // A release of any mouse button, in the client or non-client area, closes the menu
            // dropdown.
            if (m.Msg == NativeMethods.WM_LBUTTONUP ||
                m.Msg == NativeMethods.WM_RBUTTONUP ||
                m.Msg == NativeMethods.WM_MBUTTONUP ||
                m.Msg == NativeMethods.WM_NCLBUTTONUP ||
                m.Msg == NativeMethods.WM_NCRBUTTONUP ||
                m.Msg == NativeMethods.WM_NCMBUTTONUP)
            {
                m_model.MenuDropdownShown.Value = false;
            }

            if (m.Msg == NativeMethods.WM_KEYDOWN ||
                m.Msg == NativeMethods.WM_SYSKEYDOWN)
            {
                // For key-down messages, WParam carries the virtual-key code.
                var keys = (Keys)(int)m.WParam;
                if (keys.Matches(Keys.Escape))
                {
                    m_model.MenuDropdownShown.Value = false;
                }
            }

            // Returning false lets every message reach its normal target, so this filter only
            // observes.
            return false;
        }

        private void _PositionControls()
        {
            // Centres the name vertically on the logo. With the logo at Top 12 and Height 50 and
            // the name at Height 20, Top is 12 + 25 - 10 = 27.
            m_stationName.Top = m_torveVanIco.Top + m_torveVanIco.Height / 2 - m_stationName.Height / 2;
            // Places the name 25 px left of the menu icon; the station icon then sits 5 px left of
            // the name.
            m_stationName.Left = m_menu.Left - m_stationName.Width - 25;

            m_stationIcon.Left = m_stationName.Left - m_stationIcon.Width - 5;

            int height = m_split.Panel1.Height;
            int width = m_split.Panel1.Width;

            m_broadcastingStatusLabel.Left = 0;
            m_broadcastingStatusLabel.Width = width;
            // The status block starts 10% down Panel1. A height of 637 gives Top 63.
            m_broadcastingStatusLabel.Top = (int) (height * 0.1);

            m_timeRemainingLabel.Top = m_broadcastingStatusLabel.Bottom;
            m_timeRemainingLabel.Height = 20;
            m_timeRemainingLabel.Left = 0;
            m_timeRemainingLabel.Width = width;

            m_timeRemaining.Top = m_timeRemainingLabel.Bottom;
            m_timeRemaining.Height = 50;
            m_timeRemaining.Left = 0;
            m_timeRemaining.Width = width;

            // The mic, connect and auto-connect controls stack below the timer with gaps of 20, 30
            // and 10 px, each centred horizontally.
            m_micLive.Top = m_timeRemaining.Bottom + 20;
            m_micLive.Left = width / 2 - m_micLive.Width / 2;

            m_connectButton.Top = m_micLive.Bottom + 30;
            m_connectButton.Left = width / 2 - m_connectButton.Width / 2;

            m_connectAutomatically.Top = m_connectButton.Bottom + 10;
            m_connectAutomatically.Width = width;
            // Because the width equals the panel width, Left always works out to 0.
            m_connectAutomatically.Left = width / 2 - m_connectAutomatically.Width / 2;

            // put this here in case the bottom panel's visibility was changed
            m_trackInformationPanel.Top = height - m_trackInformationPanel.Height - 25;
            // Keeps a 25 px margin at the bottom and on each side. A Panel1 width of 732 gives a
            // panel 682 px wide at Left 25.
            m_trackInformationPanel.Width = width - 50;
            m_trackInformationPanel.Left = width / 2 - m_trackInformationPanel.Width / 2;

            if (m_sendButton.Visible)
            {
                // The text box stops 10 px before the button. With the designer positions (button
                // Left 493, box Left 129), the width is 493 - 129 - 10 = 354.
                m_trackInformationTextBox.Width = m_sendButton.Left - m_trackInformationTextBox.Left - 10;
            }
            else
            {
                // With the button hidden, the box extends to the button's right edge and takes its
                // space.
                m_trackInformationTextBox.Width = m_sendButton.Right - m_trackInformationTextBox.Left;
            }

            // Right-aligns the dropdown with the menu icon and places it 5 px below.
            m_menuDropdown.Left = m_menu.Right - m_menuDropdown.Width;
            m_menuDropdown.Top = m_menu.Bottom + 5;
        }
    }
}
