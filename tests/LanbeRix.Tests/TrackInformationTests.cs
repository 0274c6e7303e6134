using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PlayIt.Common;
using PlayIt.Interfaces;
using Xunit;
using LanbeRix.Streaming;

namespace LanbeRix.Tests
{
	/// <summary>
	/// Job 9: the stream title, typed on the live screen or read from a file.
	/// </summary>
	public class TrackInformationTests
	{
		[Fact]
		public void Title_TypedOffline_IsSentOnConnect_AndSendTrimsIt()
		{
			using (var rig = new StreamRig())
			{
				var model = rig.Model;
				rig.SignIn("201");
				model.TrackInformation.Text.Value = "Before the show";
				model.TrackInformation.PressKey(new KeyPressEventArgs('\r'));

				TestUi.Click(model.ConnectButton);
				Assert.True(StreamRig.Until(() => StreamRig.Icecast("title") == "Before the show"));
				Assert.True(StreamRig.Until(rig.Stream.IsConnected));

				var title = "Now playing: " + new string('x', Env.MaxMetadataLength);
				model.TrackInformation.Text.Value = title;
				TestUi.Click(model.SendTrackInformationButton);
				Assert.True(StreamRig.Until(() => StreamRig.Icecast("title") == title.Substring(0, Env.MaxMetadataLength)));
			}
		}

		/// <summary>
		/// null: the file is missing.
		/// </summary>
		[Theory]
		[InlineData("first\nsecond", "first")]
		[InlineData("x128\nsecond", "x128")]
		[InlineData("x129", "")]
		[InlineData(null, "")]
		public void FromFile_TakesTheFirstLine_UpToTheMetadataLength(string content, string expected)
		{
			using (var folder = new TempFolder())
			{
				var provider = new TrackInformationFromFileProvider(folder.FromFileSettings(_Expand(content)));

				var read = provider.Get();
				Assert.True(read.Active);
				Assert.Equal(_Expand(expected), read.Content);
			}
		}

		/// <summary>
		/// The watcher is static and keeps the last content in a static field; it is ticked here by
		/// hand, twice in a row, so that no other watcher runs in between.
		/// </summary>
		[Fact]
		public void FileWatcher_SendsOnlyWhenTheFileChanges()
		{
			using (var folder = new TempFolder())
			{
				var settings = folder.FromFileSettings("Song A");
				var stream = new TitleRecorder();
				var ticks = new ManualTicks();
				TrackInformationFileWatcher.Start(new TrackInformationFromFileProvider(settings), stream, ticks);

				ticks.Tick();
				ticks.Tick();
				File.WriteAllText(settings.GetSettings().TrackInformationFile, "Song B");
				ticks.Tick();

				Assert.Equal(new[] { "Song A", "Song B" }, stream.Sent);
			}
		}

		/// <summary>
		/// "x128" stands for 128 x's, one line of the longest title; "x129" for one more.
		/// </summary>
		private static string _Expand(string text)
		{
			return text?.Replace("x128", new string('x', 128)).Replace("x129", new string('x', 129));
		}

		private sealed class TempFolder : IDisposable
		{
			private readonly string m_path = Path.Combine(Path.GetTempPath(), "lanberix-" + Guid.NewGuid().ToString("N"));

			public TempFolder() => Directory.CreateDirectory(m_path);

			/// <summary>
			/// Settings in from-file mode, on a title file with content (none if null).
			/// </summary>
			public FileSettingsService<ApplicationSettings> FromFileSettings(string content)
			{
				var file = Path.Combine(m_path, "title.txt");
				if (content != null)
					File.WriteAllText(file, content);
				var settings = new FileSettingsService<ApplicationSettings>(Path.Combine(m_path, "settings.xml"));
				settings.SetSettings(new ApplicationSettings { TrackInformationMode = TrackInformationMode.FromFile, TrackInformationFile = file });
				return settings;
			}

			public void Dispose() => Directory.Delete(m_path, true);
		}

		private sealed class ManualTicks : IPeriodicTaskRunnerFactory, IPeriodicTaskRunner
		{
			private Action m_action;

			public IPeriodicTaskRunner Create(int intervalMs, string name) => this;

			public void Start(Action action) => m_action = action;

			public void Tick() => m_action();
		}

		private sealed class TitleRecorder : IStreamService
		{
			public readonly List<string> Sent = new List<string>();

			public bool SendTrackInformation(string text)
			{
				Sent.Add(text);
				return true;
			}

			public event EventHandler StateChanged { add { } remove { } }
			public void Disconnect() => throw new NotSupportedException();
			public void Connect() => throw new NotSupportedException();
			public bool IsConnected() => false;
			public bool IsConnecting() => false;
			public float[] GetLevels() => new float[2];
			public float GetMicLevel() => 0;
			public bool GetMicLive() => false;
			public void SetMicLive(bool micLive) => throw new NotSupportedException();
			public bool GetConnectAutomatically() => false;
			public void SetConnectAutomatically(bool value) => throw new NotSupportedException();
		}
	}
}
