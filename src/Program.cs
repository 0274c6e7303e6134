using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NodaTime;
using NodaTime.Text;
using PlayIt.Common;
using PlayIt.Interfaces;
using ServiceStack.Text;
using Un4seen.Bass;
using LanbeRix.Api;
using LanbeRix.Auth;
using LanbeRix.Exceptions;
using LanbeRix.Screens;
using LanbeRix.Session;
using LanbeRix.Streaming;

namespace LanbeRix
{
	internal static class Program
	{
		/// <summary>
		/// Started with a sign-in callback URI, it hands the URI to the running instance and
		/// ends; otherwise it opens the main window.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			var dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LanbeRix");
			Directory.CreateDirectory(dataFolder);

			if (args.Length > 0)
			{
				try
				{
					new LoginHandler(new PeriodicTaskRunnerFactory(), dataFolder).ProcessUriCallback(args[0]);
				}
				catch (LanbeRixNotRunningException e)
				{
					Console.Error.WriteLine(e.Message);
					MessageBox.Show(e.Message, "Torvevan Broadcaster");
				}
				return;
			}

			Application.EnableVisualStyles();
			Application.Run(CreateMainForm(dataFolder));
		}

		/// <summary>
		/// Creates the services, the screen models and the main window, and restores a saved
		/// sign-in.
		/// </summary>
		internal static MainForm CreateMainForm(string dataFolder)
		{
			ReadInstantsAsIso();
			// Device 0 is the no-sound device the mixer plays on.
			Bass.BASS_Init(0, 44100, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);

			var taskRunner = new TaskRunner();
			var periodicTaskRunnerFactory = new PeriodicTaskRunnerFactory();
			var timerFactory = new TimerFactory();
			var clock = new SystemTimeClock();
			var settingsService = new FileSettingsService<ApplicationSettings>(Path.Combine(dataFolder, "settings.xml"));

			var loginHandler = new LoginHandler(periodicTaskRunnerFactory, dataFolder);
			var sessionService = new TorveVanSessionService(loginHandler, new TorveVanApiService(loginHandler), taskRunner, periodicTaskRunnerFactory, clock);
			var audioInputService = new AudioInputService();
			var streamService = new SessionStreamService(sessionService, taskRunner, timerFactory, periodicTaskRunnerFactory, audioInputService, settingsService);
			var trackInformationFromFileProvider = new TrackInformationFromFileProvider(settingsService);

			ApplyInputs(audioInputService, settingsService.GetSettings());
			settingsService.SettingsChanged += (sender, args) => ApplyInputs(audioInputService, settingsService.GetSettings());
			TrackInformationFileWatcher.Start(trackInformationFromFileProvider, streamService, periodicTaskRunnerFactory);

			var mainForm = new MainForm(loginHandler, sessionService, taskRunner);
			mainForm.SetScreens(
				new WelcomeScreenModel(new LinkLauncher(), loginHandler),
				new LoadingScreenModel(sessionService),
				new StationsScreenModel(sessionService, taskRunner),
				new BroadcastLiveScreenModel(sessionService, timerFactory, streamService, taskRunner, audioInputService, settingsService, clock, trackInformationFromFileProvider, mainForm));

			loginHandler.Initialise();
			return mainForm;
		}

		/// <summary>
		/// Schedule event times are ISO-8601 instants, such as 2026-12-14T10:00:00Z.
		/// </summary>
		internal static void ReadInstantsAsIso()
		{
			JsConfig<Instant>.DeSerializeFn = text => InstantPattern.ExtendedIso.Parse(text).Value;
			JsConfig<Instant>.SerializeFn = instant => InstantPattern.ExtendedIso.Format(instant);
		}

		/// <summary>
		/// Opens the saved input devices. A saved music input that is gone falls back to the first
		/// device, as the Settings dialog shows it; a missing microphone stays unset.
		/// </summary>
		internal static void ApplyInputs(IAudioInputService audioInputService, ApplicationSettings settings)
		{
			var music = audioInputService.GetInputDevices().FirstOrDefault(o => o.Id == settings.MusicInput)
				?? audioInputService.GetInputDevices().FirstOrDefault();
			var microphone = audioInputService.GetMicInputDevices().FirstOrDefault(o => o.Id == settings.MicInput);
			audioInputService.SetInputDevices(music?.Index, microphone?.Index);
		}
	}
}
