namespace LanbeRix
{
    partial class SettingsForm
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_musicInputLabel = new System.Windows.Forms.Label();
            this.m_musicInput = new System.Windows.Forms.ComboBox();
            this.m_micInputLabel = new System.Windows.Forms.Label();
            this.m_micInput = new System.Windows.Forms.ComboBox();
            this.m_duckingLevelLabel = new System.Windows.Forms.Label();
            this.m_duckingLevel = new System.Windows.Forms.ComboBox();
            this.m_broadcastQualityLabel = new System.Windows.Forms.Label();
            this.m_broadcastQuality = new System.Windows.Forms.ComboBox();
            this.m_trackInformationLabel = new System.Windows.Forms.Label();
            this.m_manual = new System.Windows.Forms.RadioButton();
            this.m_fromFile = new System.Windows.Forms.RadioButton();
            this.m_textFilePanel = new System.Windows.Forms.Panel();
            this.m_textFileLabel = new System.Windows.Forms.Label();
            this.m_textFile = new System.Windows.Forms.TextBox();
            this.m_browseButton = new System.Windows.Forms.Button();
            this.m_okButton = new PlayIt.Drawing.CanvasControl();
            this.m_cancelButton = new PlayIt.Drawing.CanvasControl();
            this.m_textFilePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_musicInputLabel
            // 
            this.m_musicInputLabel.Location = new System.Drawing.Point(20, 20);
            this.m_musicInputLabel.Name = "m_musicInputLabel";
            this.m_musicInputLabel.Size = new System.Drawing.Size(140, 21);
            this.m_musicInputLabel.Text = "Music input";
            this.m_musicInputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_musicInput
            // 
            this.m_musicInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_musicInput.Location = new System.Drawing.Point(170, 20);
            this.m_musicInput.Name = "m_musicInput";
            this.m_musicInput.Size = new System.Drawing.Size(270, 21);
            this.m_musicInput.TabIndex = 0;
            // 
            // m_micInputLabel
            // 
            this.m_micInputLabel.Location = new System.Drawing.Point(20, 55);
            this.m_micInputLabel.Name = "m_micInputLabel";
            this.m_micInputLabel.Size = new System.Drawing.Size(140, 21);
            this.m_micInputLabel.Text = "Microphone input";
            this.m_micInputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_micInput
            // 
            this.m_micInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_micInput.Location = new System.Drawing.Point(170, 55);
            this.m_micInput.Name = "m_micInput";
            this.m_micInput.Size = new System.Drawing.Size(270, 21);
            this.m_micInput.TabIndex = 1;
            // 
            // m_duckingLevelLabel
            // 
            this.m_duckingLevelLabel.Location = new System.Drawing.Point(20, 90);
            this.m_duckingLevelLabel.Name = "m_duckingLevelLabel";
            this.m_duckingLevelLabel.Size = new System.Drawing.Size(140, 21);
            this.m_duckingLevelLabel.Text = "Ducking level";
            this.m_duckingLevelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_duckingLevel
            // 
            this.m_duckingLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_duckingLevel.Location = new System.Drawing.Point(170, 90);
            this.m_duckingLevel.Name = "m_duckingLevel";
            this.m_duckingLevel.Size = new System.Drawing.Size(270, 21);
            this.m_duckingLevel.TabIndex = 2;
            // 
            // m_broadcastQualityLabel
            // 
            this.m_broadcastQualityLabel.Location = new System.Drawing.Point(20, 125);
            this.m_broadcastQualityLabel.Name = "m_broadcastQualityLabel";
            this.m_broadcastQualityLabel.Size = new System.Drawing.Size(140, 21);
            this.m_broadcastQualityLabel.Text = "Broadcast quality";
            this.m_broadcastQualityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_broadcastQuality
            // 
            this.m_broadcastQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_broadcastQuality.Location = new System.Drawing.Point(170, 125);
            this.m_broadcastQuality.Name = "m_broadcastQuality";
            this.m_broadcastQuality.Size = new System.Drawing.Size(270, 21);
            this.m_broadcastQuality.TabIndex = 3;
            // 
            // m_trackInformationLabel
            // 
            this.m_trackInformationLabel.Location = new System.Drawing.Point(20, 160);
            this.m_trackInformationLabel.Name = "m_trackInformationLabel";
            this.m_trackInformationLabel.Size = new System.Drawing.Size(140, 21);
            this.m_trackInformationLabel.Text = "Track information";
            this.m_trackInformationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_manual
            // 
            this.m_manual.Location = new System.Drawing.Point(170, 160);
            this.m_manual.Name = "m_manual";
            this.m_manual.Size = new System.Drawing.Size(85, 21);
            this.m_manual.TabIndex = 4;
            this.m_manual.Text = "Manual";
            // 
            // m_fromFile
            // 
            this.m_fromFile.Location = new System.Drawing.Point(260, 160);
            this.m_fromFile.Name = "m_fromFile";
            this.m_fromFile.Size = new System.Drawing.Size(85, 21);
            this.m_fromFile.TabIndex = 5;
            this.m_fromFile.Text = "From file";
            // 
            // m_textFileLabel
            // 
            this.m_textFileLabel.Location = new System.Drawing.Point(0, 2);
            this.m_textFileLabel.Name = "m_textFileLabel";
            this.m_textFileLabel.Size = new System.Drawing.Size(140, 21);
            this.m_textFileLabel.Text = "Track information file";
            this.m_textFileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_textFilePanel
            // 
            this.m_textFilePanel.Controls.Add(this.m_textFileLabel);
            this.m_textFilePanel.Controls.Add(this.m_textFile);
            this.m_textFilePanel.Controls.Add(this.m_browseButton);
            this.m_textFilePanel.Location = new System.Drawing.Point(20, 195);
            this.m_textFilePanel.Name = "m_textFilePanel";
            this.m_textFilePanel.Size = new System.Drawing.Size(420, 26);
            // 
            // m_textFile
            // 
            this.m_textFile.Location = new System.Drawing.Point(150, 2);
            this.m_textFile.Name = "m_textFile";
            this.m_textFile.Size = new System.Drawing.Size(185, 20);
            this.m_textFile.TabIndex = 6;
            // 
            // m_browseButton
            // 
            this.m_browseButton.Location = new System.Drawing.Point(340, 0);
            this.m_browseButton.Name = "m_browseButton";
            this.m_browseButton.Size = new System.Drawing.Size(80, 24);
            this.m_browseButton.TabIndex = 7;
            this.m_browseButton.Text = "Browse...";
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(230, 245);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(100, 32);
            this.m_okButton.TabIndex = 8;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Location = new System.Drawing.Point(340, 245);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(100, 32);
            this.m_cancelButton.TabIndex = 9;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(460, 297);
            this.Controls.Add(this.m_musicInputLabel);
            this.Controls.Add(this.m_musicInput);
            this.Controls.Add(this.m_micInputLabel);
            this.Controls.Add(this.m_micInput);
            this.Controls.Add(this.m_duckingLevelLabel);
            this.Controls.Add(this.m_duckingLevel);
            this.Controls.Add(this.m_broadcastQualityLabel);
            this.Controls.Add(this.m_broadcastQuality);
            this.Controls.Add(this.m_trackInformationLabel);
            this.Controls.Add(this.m_manual);
            this.Controls.Add(this.m_fromFile);
            this.Controls.Add(this.m_textFilePanel);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.m_textFilePanel.ResumeLayout(false);
            this.m_textFilePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_musicInputLabel;
        private System.Windows.Forms.ComboBox m_musicInput;
        private System.Windows.Forms.Label m_micInputLabel;
        private System.Windows.Forms.ComboBox m_micInput;
        private System.Windows.Forms.Label m_duckingLevelLabel;
        private System.Windows.Forms.ComboBox m_duckingLevel;
        private System.Windows.Forms.Label m_broadcastQualityLabel;
        private System.Windows.Forms.ComboBox m_broadcastQuality;
        private System.Windows.Forms.Label m_trackInformationLabel;
        private System.Windows.Forms.RadioButton m_manual;
        private System.Windows.Forms.RadioButton m_fromFile;
        private System.Windows.Forms.Panel m_textFilePanel;
        private System.Windows.Forms.Label m_textFileLabel;
        private System.Windows.Forms.TextBox m_textFile;
        private System.Windows.Forms.Button m_browseButton;
        private PlayIt.Drawing.CanvasControl m_okButton;
        private PlayIt.Drawing.CanvasControl m_cancelButton;
    }
}
