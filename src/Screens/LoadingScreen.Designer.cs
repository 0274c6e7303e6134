namespace LanbeRix.Screens
{
    partial class LoadingScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_textLabel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox m_logo;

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
            this.components = new System.ComponentModel.Container();
            this.m_textLabel = new System.Windows.Forms.Label();
            this.m_logo = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_logo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_textLabel
            // 
            this.m_textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_textLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_textLabel.Location = new System.Drawing.Point(8, 231);
            this.m_textLabel.Name = "m_textLabel";
            this.m_textLabel.Size = new System.Drawing.Size(830, 29);
            this.m_textLabel.TabIndex = 0;
            this.m_textLabel.Text = "Signing in";
            this.m_textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_logo
            // 
            this.m_logo.Location = new System.Drawing.Point(337, 178);
            this.m_logo.Name = "m_logo";
            this.m_logo.Size = new System.Drawing.Size(162, 50);
            this.m_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_logo.TabIndex = 10;
            this.m_logo.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 333;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LoadingScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_logo);
            this.Controls.Add(this.m_textLabel);
            this.Name = "LoadingScreen";
            this.Size = new System.Drawing.Size(841, 498);
            ((System.ComponentModel.ISupportInitialize)(this.m_logo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
