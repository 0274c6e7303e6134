/*
 * Binds the Settings dialog's controls to a SettingsFormModel in both directions. Combo boxes, the
 * file path and the panel's visibility follow the model. Edits flow back into it, and the model's
 * events open the file chooser, show warnings and close the dialog with OK or Cancel. Each call
 * adds its handlers again, so it is made once per dialog.
 */
using System.Windows.Forms;
using PlayIt.Common.UI;
using PlayIt.Common.UI.Extensions;

namespace LanbeRix
{
	/// <summary>
	/// The Settings dialog for a SettingsFormModel.
	/// </summary>
	public partial class SettingsForm : Form, IModelledControl<SettingsFormModel>
	{
		public SettingsForm()
		{
			InitializeComponent();
		}

		public void SetModel(SettingsFormModel model)
		{
			this.SetTextProperty(model.FormTitle);

			m_musicInput.BindModel(model.MusicAudioInput);
			m_micInput.BindModel(model.MicAudioInput);
			m_duckingLevel.BindModel(model.DuckingLevel);
			m_broadcastQuality.BindModel(model.BroadcastQuality);

			// The handler is attached after the initial check, so setting it does not write back.
			// Checking Manual unchecks From file within the same container, so only From file's
			// event is needed.
			m_fromFile.Checked = model.TrackInformationModeSelection.Value == TrackInformationMode.FromFile;
			m_manual.Checked = !m_fromFile.Checked;
			m_fromFile.CheckedChanged += (sender, args) =>
				model.TrackInformationModeSelection.Value = m_fromFile.Checked ? TrackInformationMode.FromFile : TrackInformationMode.Manual;

			m_textFilePanel.SetVisibleProperty(model.TextFileVisible);
			m_textFile.SetTextProperty(model.TextFile);
			// Writes to the model on every keystroke.
			m_textFile.TextChanged += (sender, args) => model.TextFile.Value = m_textFile.Text;
			m_browseButton.SetClick(model.ClickBrowseButton);
			model.ShouldShowFileChooser += (sender, args) =>
			{
				using (var dialog = new OpenFileDialog { FileName = args.FilePath, Title = args.Title, Filter = args.Filter })
				{
					// The handler fills args, and the model reads Cancel and FilePath back once it
					// returns.
					args.Cancel = dialog.ShowDialog(this) != DialogResult.OK;
					args.FilePath = dialog.FileName;
				}
			};

			m_okButton.SetModel(model.OkButton);
			m_cancelButton.SetModel(model.CancelButton);
			model.ShouldShowErrorMessage += (sender, args) => MessageBox.Show(this, args.Value, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			model.ShouldClose += (sender, args) =>
			{
				DialogResult = args.Value ? DialogResult.OK : DialogResult.Cancel;
				Close();
			};
		}
	}
}
