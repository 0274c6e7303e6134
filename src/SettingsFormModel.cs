/*
 * Backs a settings dialog. The constructor reads the stored application settings, fills combo-box
 * models for the music input, the microphone input, the ducking level and the broadcast quality,
 * and routes the Save and Cancel buttons to the base form's PressOk and PressCancel. The overrides
 * _Validate and _Save reject bad combinations and write every selection back through the settings
 * service. The track information mode controls whether the text-file field is visible.
 * ClickBrowseButton raises an event so a listener can show a file chooser, and takes the path the
 * listener returns unless it cancels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PlayIt.Changeable;
using PlayIt.Common;
using PlayIt.Common.UI;
using PlayIt.Common.UI.Models;
using PlayIt.Extensions;
using LanbeRix.CustomControls;
using LanbeRix.Streaming;

namespace LanbeRix
{
    public class SettingsFormModel : EditFormModel
    {
        public SettingsFormModel(IAudioInputService audioInputService, ISettingsService<ApplicationSettings> settingsService, IStreamService streamService)
        {
            m_settingsService = settingsService;
            m_streamService = streamService;
            FormTitle.Value = "Settings";

            OkButton.ButtonElement.BorderColor.Value = Color.Transparent;
            OkButton.ButtonElement.FillColor.Value = BrandColors.TorveVanRed;
            OkButton.ButtonElement.HoverFillColor.Value = BrandColors.TorveVanRedHover;
            OkButton.ButtonElement.TextColor.Value = Color.White;
            OkButton.ButtonElement.FontSize.Value = 11f;
            OkButton.ButtonElement.Text.Value = "Save";

            CancelButton.ButtonElement.BorderColor.Value = Color.FromArgb(0xcc, 0xcc, 0xcc);
            CancelButton.ButtonElement.FillColor.Value = Color.White;
            CancelButton.ButtonElement.HoverFillColor.Value = BrandColors.VeryLightGrey;
            CancelButton.ButtonElement.TextColor.Value = BrandColors.DarkGrey;
            CancelButton.ButtonElement.FontSize.Value = 11f;
            CancelButton.ButtonElement.Text.Value = "Cancel";

            OkButton.Click += delegate(object sender, EventArgs args)
            {
                PressOk();
            };
            CancelButton.Click += delegate(object sender, EventArgs args)
            {
                PressCancel();
            };

            var settings = m_settingsService.GetSettings();

            List<InputDeviceInfo> devs = audioInputService.GetInputDevices().ToList();
            List<InputDeviceInfo> micDevs = audioInputService.GetMicInputDevices().ToList();

            MusicAudioInput = new ComboBoxModel<InputDeviceInfo>(o => o.Name);
            MusicAudioInput.Objects = devs;
            // The stored Id is matched against the current device list. If no device has that Id,
            // SelectedIndex is -1, and the check below falls back to the first device.
            MusicAudioInput.SelectedObject = devs.FirstOrDefault(o => o.Id == settings.MusicInput);
            if (MusicAudioInput.SelectedIndex == -1)
            {
                MusicAudioInput.SelectedIndex = 0;
            }

            MicAudioInput = new ComboBoxModel<InputDeviceInfo>(o => o != null ? o.Name : "<none>");
            MicAudioInput.Objects = Enumerable.Concat(new InputDeviceInfo[1], micDevs).ToList();
            MicAudioInput.SelectedObject = micDevs.FirstOrDefault(o => o?.Id == settings.MicInput);
            if (MicAudioInput.SelectedIndex == -1)
            {
                MicAudioInput.SelectedIndex = 0;
            }

            DuckingLevel = new ComboBoxModel<int>(_DescribeDuckingLevel);
            // Builds 100, 90, … 0, which is eleven values in steps of 10. For example, n = 3 gives
            // 100 - 30 = 70, shown as "70%".
            DuckingLevel.Objects = Enumerable.Range(0, 11).Select(n => 100 - n * 10).ToList();
            DuckingLevel.SelectedObject = settings.GetDuckingLevel();

            BroadcastQuality = new ComboBoxModel<int>(_DescribeBroadcastQuality);
            // Each value here has a matching case in _DescribeBroadcastQuality. A value added only
            // to this list would show as "<unknown>".
            BroadcastQuality.Objects = new List<int> { 192, 128, 96, 64, 48, 32, 16 };
            BroadcastQuality.SelectedObject = settings.GetBroadcastQuality();
            // The quality is locked while a stream is connected. The description text adds a
            // matching hint.
            BroadcastQuality.Enabled.Value = !streamService.IsConnected();

            TrackInformationModeSelection.Value = settings.TrackInformationMode;
            TextFile.Value = settings.TrackInformationFile;
            TrackInformationModeSelection.Changed += delegate (object sender, ChangedEventArgs<TrackInformationMode> args)
            {
                _UpdateUI();
            };
            // The Changed handler only covers later edits, so visibility is set once here to match
            // the loaded mode.
            _UpdateUI();
        }

        public ChangeableProperty<TrackInformationMode> TrackInformationModeSelection { get; } = new ChangeableProperty<TrackInformationMode>(TrackInformationMode.Manual);
        public ChangeableProperty<bool> TextFileVisible { get; } = new ChangeableProperty<bool>(false);
        public ChangeableProperty<string> TextFile { get; } = new ChangeableProperty<string>();

        public FancyButtonModel OkButton { get; } = new FancyButtonModel();
        public FancyButtonModel CancelButton { get; } = new FancyButtonModel();

        public ComboBoxModel<InputDeviceInfo> MusicAudioInput { get; }
        public ComboBoxModel<InputDeviceInfo> MicAudioInput { get; }
        public ComboBoxModel<int> BroadcastQuality { get; }
        public ComboBoxModel<int> DuckingLevel { get; }

        protected override void _Save()
        {
            // Settings are re-read and only the fields edited here are overwritten, so any other
            // stored fields keep their values.
            var settings = m_settingsService.GetSettings();
            settings.MusicInput = MusicAudioInput.SelectedObject?.Id;
            settings.MicInput = MicAudioInput.SelectedObject?.Id;
            settings.DuckingLevel = DuckingLevel.SelectedObject;
            settings.BroadcastQuality = BroadcastQuality.SelectedObject;
            settings.TrackInformationMode = TrackInformationModeSelection.Value;
            settings.TrackInformationFile = TextFile.Value;
            m_settingsService.SetSettings(settings);
        }

        protected override bool _Validate()
        {
            // Both sides use null-conditional access, so two null selections compare equal and are
            // rejected as well.
            if (MusicAudioInput.SelectedObject?.Id == MicAudioInput.SelectedObject?.Id)
            {
                _ShowErrorMessage("The music audio input and microphone audio input must be different.");
                return false;
            }
            // A file path is only required in FromFile mode. In other modes an empty path passes.
            if (TrackInformationModeSelection.Value == TrackInformationMode.FromFile
                && string.IsNullOrEmpty(TextFile.Value))
            {
                _ShowErrorMessage("Please select a location for the track information text file.");
                return false;
            }
            return true;
        }

        public event EventHandler<ChooseFileEventArgs> ShouldShowFileChooser;

        public void ClickBrowseButton()
        {
            ChooseFileEventArgs args = new ChooseFileEventArgs();
            // The chooser starts from the current path. A listener that leaves FilePath untouched
            // and doesn't cancel keeps TextFile unchanged.
            args.FilePath = TextFile.Value;
            args.Title = "Select file...";
            args.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            ShouldShowFileChooser.Fire(this, args);
            // Listeners report a dismissed dialog through Cancel. Only a non-cancelled result
            // replaces TextFile.
            if (!args.Cancel)
            {
                TextFile.Value = args.FilePath;
            }
        }

        private void _UpdateUI()
        {
            // The field is shown only in FromFile mode. Its value is kept while hidden and is
            // still saved.
            TextFileVisible.Value = TrackInformationModeSelection.Value == TrackInformationMode.FromFile;
        }

        private string _DescribeDuckingLevel(int level)
        {
            return $"{level}%";
        }
        private string _DescribeBroadcastQuality(int quality)
        {
            // The connection state is checked each time a label is produced. The suffix therefore
            // reflects the state when the text is requested, not only the state at construction.
            string connectedDisclaimer = m_streamService.IsConnected() ? " (disconnect to change)" : "";
            switch (quality)
            {
                case 192: return "CD (192kbps)" + connectedDisclaimer;
                case 128: return "Near CD (128kbps)" + connectedDisclaimer;
                case 96: return "DAB Radio (96kbps)" + connectedDisclaimer;
                case 64: return "FM Radio (64kbps)" + connectedDisclaimer;
                case 48: return "AM Radio (48kbps)" + connectedDisclaimer;
                case 32: return "Talk Show (32kbps)" + connectedDisclaimer;
                case 16: return "Spoken Word (16kbps)" + connectedDisclaimer;
                // Values outside the listed bitrates get no disclaimer and no kbps figure.
                default: return "<unknown>";
            }
        }

        private readonly ISettingsService<ApplicationSettings> m_settingsService;
        private readonly IStreamService m_streamService;
    }
}
