namespace LanbeRix.Screens {
	partial class StationsScreen {
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent() {
			this.m_logo = new System.Windows.Forms.PictureBox();
			this.m_dropDown = new LanbeRix.CustomControls.StationDropdownControl();
			this.m_selectLabel = new System.Windows.Forms.Label();
			this.m_continueButton = new PlayIt.Drawing.CanvasControl();
			this.m_arrow = new System.Windows.Forms.PictureBox();
			this.m_signOutLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_logo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_arrow)).BeginInit();
			this.SuspendLayout();
			// 
			// m_logo
			// 
			this.m_logo.Location = new System.Drawing.Point(335, 86);
			this.m_logo.Name = "m_logo";
			this.m_logo.Size = new System.Drawing.Size(162, 50);
			this.m_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.m_logo.TabIndex = 10;
			this.m_logo.TabStop = false;
			// 
			// m_dropDown
			// 
			this.m_dropDown.AllowDrop = true;
			this.m_dropDown.BackColor = System.Drawing.Color.Transparent;
			this.m_dropDown.Location = new System.Drawing.Point(181, 232);
			this.m_dropDown.Name = "m_dropDown";
			this.m_dropDown.Size = new System.Drawing.Size(375, 45);
			this.m_dropDown.TabIndex = 12;
			// 
			// m_selectLabel
			// 
			this.m_selectLabel.AutoSize = true;
			this.m_selectLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_selectLabel.Location = new System.Drawing.Point(237, 174);
			this.m_selectLabel.Name = "m_selectLabel";
			this.m_selectLabel.Size = new System.Drawing.Size(382, 24);
			this.m_selectLabel.TabIndex = 13;
			this.m_selectLabel.Text = "Choose the station you want to broadcast to: ";
			// 
			// m_continueButton
			// 
			this.m_continueButton.AllowDrop = true;
			this.m_continueButton.Location = new System.Drawing.Point(278, 292);
			this.m_continueButton.Name = "m_continueButton";
			this.m_continueButton.Size = new System.Drawing.Size(240, 39);
			this.m_continueButton.TabIndex = 14;
			// 
			// m_arrow
			// 
			this.m_arrow.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_arrow.Location = new System.Drawing.Point(20, 10);
			this.m_arrow.Margin = new System.Windows.Forms.Padding(5, 20, 0, 20);
			this.m_arrow.Name = "m_arrow";
			this.m_arrow.Size = new System.Drawing.Size(12, 50);
			this.m_arrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.m_arrow.TabIndex = 16;
			this.m_arrow.TabStop = false;
			// 
			// m_signOutLabel
			// 
			this.m_signOutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_signOutLabel.AutoSize = true;
			this.m_signOutLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_signOutLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_signOutLabel.Location = new System.Drawing.Point(32, 10);
			this.m_signOutLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_signOutLabel.Name = "m_signOutLabel";
			this.m_signOutLabel.Size = new System.Drawing.Size(110, 16);
			this.m_signOutLabel.TabIndex = 15;
			this.m_signOutLabel.Text = "Return to stations";
			this.m_signOutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StationsScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_arrow);
			this.Controls.Add(this.m_signOutLabel);
			this.Controls.Add(this.m_dropDown);
			this.Controls.Add(this.m_continueButton);
			this.Controls.Add(this.m_selectLabel);
			this.Controls.Add(this.m_logo);
			this.Name = "StationsScreen";
			this.Size = new System.Drawing.Size(841, 498);
			((System.ComponentModel.ISupportInitialize)(this.m_logo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_arrow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox m_logo;
		private LanbeRix.CustomControls.StationDropdownControl m_dropDown;
		private System.Windows.Forms.Label m_selectLabel;
		private PlayIt.Drawing.CanvasControl m_continueButton;
		private System.Windows.Forms.PictureBox m_arrow;
		private System.Windows.Forms.Label m_signOutLabel;
	}
}
