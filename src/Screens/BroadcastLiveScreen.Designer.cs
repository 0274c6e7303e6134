namespace LanbeRix.Screens
{
    partial class BroadcastLiveScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && m_model != null)
            {
                m_model.MicLive.Dispose();
                m_model.Levels.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_torveVanIco = new System.Windows.Forms.PictureBox();
            m_returnToStationsLabel = new System.Windows.Forms.Label();
            m_returnToStationsArrow = new System.Windows.Forms.PictureBox();
            m_stationIcon = new System.Windows.Forms.PictureBox();
            m_menu = new System.Windows.Forms.PictureBox();
            m_stationName = new System.Windows.Forms.Label();
            m_split = new System.Windows.Forms.SplitContainer();
            m_trackInformationPanel = new System.Windows.Forms.Panel();
            m_trackInformationLabel = new System.Windows.Forms.Label();
            m_sendButton = new PlayIt.Drawing.CanvasControl();
            m_connectAutomatically = new PlayIt.Drawing.CanvasControl();
            m_connectButton = new PlayIt.Drawing.CanvasControl();
            m_micLive = new PlayIt.Drawing.CanvasControl();
            m_timeRemaining = new System.Windows.Forms.Label();
            m_timeRemainingLabel = new System.Windows.Forms.Label();
            m_broadcastingStatusLabel = new System.Windows.Forms.Label();
            m_levels = new PlayIt.Drawing.CanvasControl();
            m_menuDropdown = new PlayIt.Drawing.CanvasControl();
            horizontalRule1 = new PlayIt.Common.UI.HorizontalRule();
            m_trackInformationTextBox = new LanbeRix.CustomControls.RoundedTextBox();
            ((System.ComponentModel.ISupportInitialize)(m_torveVanIco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_returnToStationsArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_stationIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_menu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_split)).BeginInit();
            m_split.Panel1.SuspendLayout();
            m_split.Panel2.SuspendLayout();
            m_split.SuspendLayout();
            m_trackInformationPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_torveVanIco
            // 
            m_torveVanIco.Location = new System.Drawing.Point(20, 12);
            m_torveVanIco.Margin = new System.Windows.Forms.Padding(20, 20, 5, 20);
            m_torveVanIco.Name = "m_torveVanIco";
            m_torveVanIco.Size = new System.Drawing.Size(50, 50);
            m_torveVanIco.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            m_torveVanIco.TabIndex = 1;
            m_torveVanIco.TabStop = false;
            // 
            // m_returnToStationsLabel
            // 
            m_returnToStationsLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            m_returnToStationsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_returnToStationsLabel.Location = new System.Drawing.Point(92, 12);
            m_returnToStationsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            m_returnToStationsLabel.Name = "m_returnToStationsLabel";
            m_returnToStationsLabel.Size = new System.Drawing.Size(236, 50);
            m_returnToStationsLabel.TabIndex = 11;
            m_returnToStationsLabel.Text = "Return to stations";
            m_returnToStationsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_returnToStationsArrow
            // 
            m_returnToStationsArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            m_returnToStationsArrow.Location = new System.Drawing.Point(80, 12);
            m_returnToStationsArrow.Margin = new System.Windows.Forms.Padding(5, 20, 0, 20);
            m_returnToStationsArrow.Name = "m_returnToStationsArrow";
            m_returnToStationsArrow.Size = new System.Drawing.Size(12, 50);
            m_returnToStationsArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            m_returnToStationsArrow.TabIndex = 12;
            m_returnToStationsArrow.TabStop = false;
            // 
            // m_stationIcon
            // 
            m_stationIcon.Location = new System.Drawing.Point(525, 12);
            m_stationIcon.Margin = new System.Windows.Forms.Padding(20, 20, 5, 20);
            m_stationIcon.Name = "m_stationIcon";
            m_stationIcon.Size = new System.Drawing.Size(35, 50);
            m_stationIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            m_stationIcon.TabIndex = 13;
            m_stationIcon.TabStop = false;
            // 
            // m_menu
            // 
            m_menu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_menu.Cursor = System.Windows.Forms.Cursors.Hand;
            m_menu.Location = new System.Drawing.Point(865, 22);
            m_menu.Margin = new System.Windows.Forms.Padding(5, 20, 20, 20);
            m_menu.Name = "m_menu";
            m_menu.Size = new System.Drawing.Size(5, 30);
            m_menu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            m_menu.TabIndex = 14;
            m_menu.TabStop = false;
            // 
            // m_stationName
            // 
            m_stationName.AutoSize = true;
            m_stationName.Cursor = System.Windows.Forms.Cursors.Default;
            m_stationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_stationName.Location = new System.Drawing.Point(565, 12);
            m_stationName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            m_stationName.Name = "m_stationName";
            m_stationName.Size = new System.Drawing.Size(106, 20);
            m_stationName.TabIndex = 15;
            m_stationName.Text = "Station Name";
            m_stationName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_split
            // 
            m_split.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_split.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            m_split.IsSplitterFixed = true;
            m_split.Location = new System.Drawing.Point(0, 73);
            m_split.Name = "m_split";
            // 
            // m_split.Panel1
            // 
            m_split.Panel1.Controls.Add(m_trackInformationPanel);
            m_split.Panel1.Controls.Add(m_connectAutomatically);
            m_split.Panel1.Controls.Add(m_connectButton);
            m_split.Panel1.Controls.Add(m_micLive);
            m_split.Panel1.Controls.Add(m_timeRemaining);
            m_split.Panel1.Controls.Add(m_timeRemainingLabel);
            m_split.Panel1.Controls.Add(m_broadcastingStatusLabel);
            // 
            // m_split.Panel2
            // 
            m_split.Panel2.Controls.Add(m_levels);
            m_split.Size = new System.Drawing.Size(890, 637);
            m_split.SplitterDistance = 732;
            m_split.TabIndex = 16;
            // 
            // m_trackInformationPanel
            // 
            m_trackInformationPanel.Controls.Add(m_trackInformationTextBox);
            m_trackInformationPanel.Controls.Add(m_trackInformationLabel);
            m_trackInformationPanel.Controls.Add(m_sendButton);
            m_trackInformationPanel.Location = new System.Drawing.Point(55, 518);
            m_trackInformationPanel.Name = "m_trackInformationPanel";
            m_trackInformationPanel.Size = new System.Drawing.Size(587, 33);
            m_trackInformationPanel.TabIndex = 31;
            // 
            // m_trackInformationLabel
            // 
            m_trackInformationLabel.Cursor = System.Windows.Forms.Cursors.Default;
            m_trackInformationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_trackInformationLabel.Location = new System.Drawing.Point(-3, 4);
            m_trackInformationLabel.Margin = new System.Windows.Forms.Padding(0);
            m_trackInformationLabel.Name = "m_trackInformationLabel";
            m_trackInformationLabel.Size = new System.Drawing.Size(126, 27);
            m_trackInformationLabel.TabIndex = 30;
            m_trackInformationLabel.Text = "Track Information:";
            m_trackInformationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_sendButton
            // 
            m_sendButton.AllowDrop = true;
            m_sendButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_sendButton.Location = new System.Drawing.Point(493, 1);
            m_sendButton.Name = "m_sendButton";
            m_sendButton.Size = new System.Drawing.Size(94, 30);
            m_sendButton.TabIndex = 29;
            // 
            // m_connectAutomatically
            // 
            m_connectAutomatically.AllowDrop = true;
            m_connectAutomatically.Location = new System.Drawing.Point(175, 454);
            m_connectAutomatically.Name = "m_connectAutomatically";
            m_connectAutomatically.Size = new System.Drawing.Size(350, 20);
            m_connectAutomatically.TabIndex = 27;
            // 
            // m_connectButton
            // 
            m_connectButton.AllowDrop = true;
            m_connectButton.Location = new System.Drawing.Point(175, 387);
            m_connectButton.Name = "m_connectButton";
            m_connectButton.Size = new System.Drawing.Size(262, 38);
            m_connectButton.TabIndex = 26;
            // 
            // m_micLive
            // 
            m_micLive.AllowDrop = true;
            m_micLive.Location = new System.Drawing.Point(175, 273);
            m_micLive.Margin = new System.Windows.Forms.Padding(3, 25, 3, 25);
            m_micLive.Name = "m_micLive";
            m_micLive.Size = new System.Drawing.Size(263, 65);
            m_micLive.TabIndex = 25;
            // 
            // m_timeRemaining
            // 
            m_timeRemaining.Cursor = System.Windows.Forms.Cursors.Default;
            m_timeRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_timeRemaining.Location = new System.Drawing.Point(60, 175);
            m_timeRemaining.Margin = new System.Windows.Forms.Padding(0);
            m_timeRemaining.Name = "m_timeRemaining";
            m_timeRemaining.Size = new System.Drawing.Size(581, 73);
            m_timeRemaining.TabIndex = 24;
            m_timeRemaining.Text = "88:88:88";
            m_timeRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_timeRemainingLabel
            // 
            m_timeRemainingLabel.Cursor = System.Windows.Forms.Cursors.Default;
            m_timeRemainingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_timeRemainingLabel.Location = new System.Drawing.Point(60, 144);
            m_timeRemainingLabel.Margin = new System.Windows.Forms.Padding(0);
            m_timeRemainingLabel.Name = "m_timeRemainingLabel";
            m_timeRemainingLabel.Size = new System.Drawing.Size(581, 31);
            m_timeRemainingLabel.TabIndex = 23;
            m_timeRemainingLabel.Text = "Time Remaining";
            m_timeRemainingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_broadcastingStatusLabel
            // 
            m_broadcastingStatusLabel.Cursor = System.Windows.Forms.Cursors.Default;
            m_broadcastingStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_broadcastingStatusLabel.Location = new System.Drawing.Point(60, 77);
            m_broadcastingStatusLabel.Margin = new System.Windows.Forms.Padding(0);
            m_broadcastingStatusLabel.Name = "m_broadcastingStatusLabel";
            m_broadcastingStatusLabel.Size = new System.Drawing.Size(581, 54);
            m_broadcastingStatusLabel.TabIndex = 22;
            m_broadcastingStatusLabel.Text = "Broadcasting Live";
            m_broadcastingStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_levels
            // 
            m_levels.AllowDrop = true;
            m_levels.Dock = System.Windows.Forms.DockStyle.Fill;
            m_levels.Location = new System.Drawing.Point(0, 0);
            m_levels.Margin = new System.Windows.Forms.Padding(3, 25, 3, 25);
            m_levels.Name = "m_levels";
            m_levels.Size = new System.Drawing.Size(154, 637);
            m_levels.TabIndex = 26;
            // 
            // m_menuDropdown
            // 
            m_menuDropdown.AllowDrop = true;
            m_menuDropdown.Location = new System.Drawing.Point(698, 66);
            m_menuDropdown.Name = "m_menuDropdown";
            m_menuDropdown.Size = new System.Drawing.Size(172, 70);
            m_menuDropdown.TabIndex = 17;
            // 
            // horizontalRule1
            // 
            horizontalRule1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            horizontalRule1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            horizontalRule1.Location = new System.Drawing.Point(3, 73);
            horizontalRule1.MaximumSize = new System.Drawing.Size(10000, 1);
            horizontalRule1.MinimumSize = new System.Drawing.Size(2, 1);
            horizontalRule1.Name = "horizontalRule1";
            horizontalRule1.Size = new System.Drawing.Size(887, 1);
            horizontalRule1.TabIndex = 0;
            // 
            // m_trackInformationTextBox
            // 
            m_trackInformationTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_trackInformationTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            m_trackInformationTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_trackInformationTextBox.Location = new System.Drawing.Point(129, 1);
            m_trackInformationTextBox.Margin = new System.Windows.Forms.Padding(6);
            m_trackInformationTextBox.Name = "m_trackInformationTextBox";
            m_trackInformationTextBox.Size = new System.Drawing.Size(355, 30);
            m_trackInformationTextBox.TabIndex = 28;
            // 
            // BroadcastLiveScreen
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(m_menuDropdown);
            Controls.Add(horizontalRule1);
            Controls.Add(m_split);
            Controls.Add(m_stationName);
            Controls.Add(m_menu);
            Controls.Add(m_stationIcon);
            Controls.Add(m_returnToStationsArrow);
            Controls.Add(m_returnToStationsLabel);
            Controls.Add(m_torveVanIco);
            Name = "BroadcastLiveScreen";
            Size = new System.Drawing.Size(890, 710);
            ((System.ComponentModel.ISupportInitialize)(m_torveVanIco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_returnToStationsArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_stationIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_menu)).EndInit();
            m_split.Panel1.ResumeLayout(false);
            m_split.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(m_split)).EndInit();
            m_split.ResumeLayout(false);
            m_trackInformationPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private PlayIt.Common.UI.HorizontalRule horizontalRule1;
        private System.Windows.Forms.PictureBox m_torveVanIco;
        private System.Windows.Forms.Label m_returnToStationsLabel;
        private System.Windows.Forms.PictureBox m_returnToStationsArrow;
        private System.Windows.Forms.PictureBox m_stationIcon;
        private System.Windows.Forms.PictureBox m_menu;
        private System.Windows.Forms.Label m_stationName;
        private System.Windows.Forms.SplitContainer m_split;
        private PlayIt.Drawing.CanvasControl m_connectButton;
        private PlayIt.Drawing.CanvasControl m_micLive;
        private System.Windows.Forms.Label m_timeRemaining;
        private System.Windows.Forms.Label m_timeRemainingLabel;
        private System.Windows.Forms.Label m_broadcastingStatusLabel;
        private PlayIt.Drawing.CanvasControl m_connectAutomatically;
        private PlayIt.Drawing.CanvasControl m_levels;
        private PlayIt.Drawing.CanvasControl m_menuDropdown;
        private CustomControls.RoundedTextBox m_trackInformationTextBox;
        private PlayIt.Drawing.CanvasControl m_sendButton;
        private System.Windows.Forms.Label m_trackInformationLabel;
        private System.Windows.Forms.Panel m_trackInformationPanel;
    }
}
