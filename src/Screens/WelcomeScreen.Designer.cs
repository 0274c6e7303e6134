namespace LanbeRix.Screens
{
    partial class WelcomeScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.LinkLabel m_tryTorveVanForFreeLink;
        private PlayIt.Drawing.CanvasControl m_signInButton;
        private System.Windows.Forms.Label m_dontHaveAccountYetLabel;
        private System.Windows.Forms.PictureBox m_logo;
        private System.Windows.Forms.Label m_broadcasterLabel;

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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tryTorveVanForFreeLink = new System.Windows.Forms.LinkLabel();
            this.m_signInButton = new PlayIt.Drawing.CanvasControl();
            this.m_dontHaveAccountYetLabel = new System.Windows.Forms.Label();
            this.m_logo = new System.Windows.Forms.PictureBox();
            this.m_broadcasterLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_logo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tryTorveVanForFreeLink
            // 
            this.m_tryTorveVanForFreeLink.AutoSize = true;
            this.m_tryTorveVanForFreeLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tryTorveVanForFreeLink.Location = new System.Drawing.Point(328, 408);
            this.m_tryTorveVanForFreeLink.Name = "m_tryTorveVanForFreeLink";
            this.m_tryTorveVanForFreeLink.Size = new System.Drawing.Size(144, 18);
            this.m_tryTorveVanForFreeLink.TabIndex = 12;
            this.m_tryTorveVanForFreeLink.TabStop = true;
            this.m_tryTorveVanForFreeLink.Text = "Try Torvevan for free";
            // 
            // m_signInButton
            // 
            this.m_signInButton.AllowDrop = true;
            this.m_signInButton.Location = new System.Drawing.Point(260, 233);
            this.m_signInButton.Name = "m_signInButton";
            this.m_signInButton.Size = new System.Drawing.Size(240, 38);
            this.m_signInButton.TabIndex = 11;
            // 
            // m_dontHaveAccountYetLabel
            // 
            this.m_dontHaveAccountYetLabel.AutoSize = true;
            this.m_dontHaveAccountYetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dontHaveAccountYetLabel.Location = new System.Drawing.Point(327, 335);
            this.m_dontHaveAccountYetLabel.Name = "m_dontHaveAccountYetLabel";
            this.m_dontHaveAccountYetLabel.Size = new System.Drawing.Size(186, 18);
            this.m_dontHaveAccountYetLabel.TabIndex = 10;
            this.m_dontHaveAccountYetLabel.Text = "Don\'t have an account yet?";
            // 
            // m_logo
            // 
            this.m_logo.Location = new System.Drawing.Point(298, 66);
            this.m_logo.Name = "m_logo";
            this.m_logo.Size = new System.Drawing.Size(162, 50);
            this.m_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_logo.TabIndex = 9;
            this.m_logo.TabStop = false;
            // 
            // m_broadcasterLabel
            // 
            this.m_broadcasterLabel.AutoSize = true;
            this.m_broadcasterLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_broadcasterLabel.Location = new System.Drawing.Point(327, 161);
            this.m_broadcasterLabel.Name = "m_broadcasterLabel";
            this.m_broadcasterLabel.Size = new System.Drawing.Size(89, 18);
            this.m_broadcasterLabel.TabIndex = 8;
            this.m_broadcasterLabel.Text = "Broadcaster";
            // 
            // WelcomeScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_tryTorveVanForFreeLink);
            this.Controls.Add(this.m_signInButton);
            this.Controls.Add(this.m_dontHaveAccountYetLabel);
            this.Controls.Add(this.m_logo);
            this.Controls.Add(this.m_broadcasterLabel);
            this.Name = "WelcomeScreen";
            this.Size = new System.Drawing.Size(841, 498);
            ((System.ComponentModel.ISupportInitialize)(this.m_logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
