/*
 * Tests the settings dialog's model, and the form that shows it, against a settings file in a
 * temporary folder. RecordedInputs notes which device indexes reach the audio inputs, and
 * SwitchedStream serves as the stream. The tests check that the dialog loads saved values, that OK
 * saves and closes, that two invalid combinations each show one error and write nothing, and that
 * saved devices no longer present fall back. Program.ApplyInputs is called by hand at the start
 * and again on SettingsChanged, so the inputs follow each save as they would in the running
 * program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PlayIt.Common;
using Xunit;

namespace LanbeRix.Tests
{
	public class SettingsTests
	{
		// The stand-in audio devices (stubs/Bass/BassWasapi.cs) and their indexes.
		private const string Loopback = "{0.0.0.00000000}.{speakers}/loopback";
		/// <summary>
		/// From the assertions below, the loopback opens as device 1, this mic as device 2 and the
		/// headset mic as device 3.
		/// </summary>
		private const string UsbMic = "{0.0.1.00000000}.{usb-mic}";
		private const string HeadsetMic = "{0.0.1.00000000}.{headset-mic}";

		/// <summary>
		/// Job 10: the dialog shows the saved values, saves its changes, and the saved inputs are
		/// opened, with the services wired as Program.CreateMainForm wires them.
		/// </summary>
		[Fact]
		public void SettingsShowSavedValuesAndSavedInputsAreApplied()
		{
			using (var folder = new TempDataFolder())
			{
				// The values are written to the file before the dialog exists, so the dialog can
				// only show them by reading what was saved.
				var settings = new FileSettingsService<ApplicationSettings>(folder.SettingsFile);
				settings.SetSettings(new ApplicationSettings
				{
					MusicInput = Loopback, MicInput = UsbMic, DuckingLevel = 30, BroadcastQuality = 64,
					TrackInformationMode = TrackInformationMode.FromFile, TrackInformationFile = "/tmp/now-playing.txt"
				});
				var inputs = new RecordedInputs();
				// Applied once now and, through the handler on the next line, again after every
				// save; the final check on inputs.Set depends on that handler.
				Program.ApplyInputs(inputs, settings.GetSettings());
				settings.SettingsChanged += (sender, args) => Program.ApplyInputs(inputs, settings.GetSettings());
				Assert.Equal("music 1, microphone 2", inputs.Set);

				var dialog = new SettingsFormModel(inputs, settings, new SwitchedStream());
				Assert.Equal(Loopback, dialog.MusicAudioInput.SelectedObject.Id);
				Assert.Equal(UsbMic, dialog.MicAudioInput.SelectedObject.Id);
				Assert.Equal(30, dialog.DuckingLevel.SelectedObject);
				Assert.Equal(64, dialog.BroadcastQuality.SelectedObject);
				Assert.Equal(TrackInformationMode.FromFile, dialog.TrackInformationModeSelection.Value);
				Assert.Equal("/tmp/now-playing.txt", dialog.TextFile.Value);
				Assert.True(dialog.TextFileVisible.Value);

				var closed = new List<bool>();
				dialog.ShouldClose += (sender, args) => closed.Add(args.Value);
				// The mic list can hold a null entry, hence o?.Id. Single throws unless exactly
				// one device matches.
				dialog.MicAudioInput.SelectedObject = dialog.MicAudioInput.Objects.Single(o => o?.Id == HeadsetMic);
				dialog.DuckingLevel.SelectedObject = 50;
				// Click first waits up to 10 s for OK to be enabled.
				TestUi.Click(dialog.OkButton);

				// ShouldClose must be raised exactly once, with true.
				Assert.Equal(new[] { true }, closed);
				// A second service reads the file afresh, so these are the values written to disk,
				// not those held by the first instance.
				var saved = new FileSettingsService<ApplicationSettings>(folder.SettingsFile).GetSettings();
				Assert.Equal(new object[] { Loopback, HeadsetMic, 50, 64 }, new object[] { saved.MusicInput, saved.MicInput, saved.DuckingLevel, saved.BroadcastQuality });
				// Index 3 is the headset mic, applied through the SettingsChanged handler.
				Assert.Equal("music 1, microphone 3", inputs.Set);
			}
		}

		[Fact]
		public void SettingsDialogShowsTheModelAndClosesOnSave()
		{
			using (var folder = new TempDataFolder())
			using (var form = new SettingsForm())
			{
				var settings = new FileSettingsService<ApplicationSettings>(folder.SettingsFile);
				settings.SetSettings(new ApplicationSettings { MusicInput = Loopback, MicInput = UsbMic, DuckingLevel = 30, BroadcastQuality = 64 });
				var dialog = new SettingsFormModel(new RecordedInputs(), settings, new SwitchedStream());
				form.SetModel(dialog);
				form.Show();
				// Texts are sorted, so the check does not depend on layout order. The saved 30
				// shows as "30%" and 64 as "FM Radio (64kbps)".
				var shown = _Controls(form).OfType<ComboBox>().Select(o => o.Text).OrderBy(o => o);
				Assert.Equal(new[] { "30%", "FM Radio (64kbps)", "Microphone (USB Stand-in Mic)", "Speakers (loopback)" }, shown);

				TestUi.Click(dialog.OkButton);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.False(form.Visible);
			}
		}

		[Theory]
		[InlineData("same device", "The music audio input and microphone audio input must be different.")]
		[InlineData("no file", "Please select a location for the track information text file.")]
		public void SettingsRefuseAndSaveNothing(string fault, string error)
		{
			using (var folder = new TempDataFolder())
			{
				var settings = new FileSettingsService<ApplicationSettings>(folder.SettingsFile);
				var dialog = new SettingsFormModel(new RecordedInputs(), settings, new SwitchedStream());
				// Errors and closes go into one list in order, so a single comparison proves that
				// exactly the error appeared and no close.
				var shown = new List<string>();
				dialog.ShouldShowErrorMessage += (sender, args) => shown.Add(args.Value);
				dialog.ShouldClose += (sender, args) => shown.Add("closed");
				// Both cases pick the USB mic. "same device" then gives music the same device, and
				// "no file" picks FromFile without choosing a file.
				dialog.MicAudioInput.SelectedObject = dialog.MicAudioInput.Objects.Single(o => o?.Id == UsbMic);
				if (fault == "same device")
					dialog.MusicAudioInput.SelectedObject = dialog.MusicAudioInput.Objects.Single(o => o.Id == UsbMic);
				else
					dialog.TrackInformationModeSelection.Value = TrackInformationMode.FromFile;

				TestUi.Click(dialog.OkButton);
				Assert.Equal(new[] { error }, shown);
				// Nothing was saved: the file does not exist, and the first service still has no
				// MicInput.
				Assert.False(File.Exists(folder.SettingsFile));
				Assert.Null(settings.GetSettings().MicInput);
			}
		}

		/// <summary>
		/// Saved devices that are gone: music falls back to the first device and the microphone
		/// to none, the same in the dialog as in the inputs opened.
		/// </summary>
		[Fact]
		public void GoneDevicesFallBackAlikeInTheDialogAndTheInputs()
		{
			using (var folder = new TempDataFolder())
			{
				var settings = new FileSettingsService<ApplicationSettings>(folder.SettingsFile);
				// Neither id matches any device.
				settings.SetSettings(new ApplicationSettings { MusicInput = "{gone-music}", MicInput = "{gone-mic}" });
				var inputs = new RecordedInputs();
				Program.ApplyInputs(inputs, settings.GetSettings());
				var dialog = new SettingsFormModel(inputs, settings, new SwitchedStream());

				// The blank after "microphone" shows that null reached SetInputDevices.
				Assert.Equal("music 1, microphone ", inputs.Set);
				Assert.Equal(Loopback, dialog.MusicAudioInput.SelectedObject.Id);
				Assert.Null(dialog.MicAudioInput.SelectedObject);
			}
		}

		private static IEnumerable<Control> _Controls(Control parent)
		{
			// Depth-first: each control is followed by all of its descendants.
			return parent.Controls.Cast<Control>().SelectMany(o => new[] { o }.Concat(_Controls(o)));
		}
	}
}
