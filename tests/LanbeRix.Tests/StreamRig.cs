using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NodaTime;
using PlayIt.Common;
using PlayIt.Drawing;
using PlayIt.Interfaces;
using ServiceStack.Text;
using Un4seen.Bass.Misc;
using LanbeRix.Api;
using LanbeRix.Auth;
using LanbeRix.Screens;
using LanbeRix.Session;
using LanbeRix.Streaming;
using IClock = PlayIt.Interfaces.IClock;

namespace LanbeRix.Tests
{
	/// <summary>
	/// The broadcast side of the program joined as Program.CreateMainForm joins it, on a temporary
	/// data folder, with a clock the test moves. Dispose signs out, disconnects and closes the inputs.
	/// </summary>
	internal sealed class StreamRig : IDisposable
	{
		public readonly MovableClock Clock = new MovableClock();
		public readonly FileSettingsService<ApplicationSettings> Settings;
		public readonly TorveVanSessionService Session;
		public readonly AudioInputService Audio = new AudioInputService();
		public readonly SessionStreamService Stream;
		private readonly string m_folder = Path.Combine(Path.GetTempPath(), "lanberix-" + Guid.NewGuid().ToString("N"));
		private readonly LoginHandler m_login;
		private readonly TaskRunner m_taskRunner = new TaskRunner();
		private readonly Lazy<BroadcastLiveScreenModel> m_model;
		private Instant m_eventStart;
		private bool m_signedIn;

		public StreamRig(Action<ApplicationSettings> change = null)
		{
			Program.ReadInstantsAsIso();
			Directory.CreateDirectory(m_folder);
			var periodicFactory = new PeriodicTaskRunnerFactory();
			var timerFactory = new TimerFactory();
			Settings = new FileSettingsService<ApplicationSettings>(Path.Combine(m_folder, "settings.xml"));
			var settings = Settings.GetSettings();
			change?.Invoke(settings);
			Settings.SetSettings(settings);

			m_login = new LoginHandler(periodicFactory, m_folder);
			Session = new TorveVanSessionService(m_login, new TorveVanApiService(m_login), m_taskRunner, periodicFactory, Clock);
			Stream = new SessionStreamService(Session, m_taskRunner, timerFactory, periodicFactory, Audio, Settings);
			m_model = new Lazy<BroadcastLiveScreenModel>(() => new BroadcastLiveScreenModel(Session, timerFactory, Stream, m_taskRunner,
				Audio, Settings, Clock, new TrackInformationFromFileProvider(Settings), null));
		}

		public BroadcastLiveScreenModel Model => m_model.Value;

		/// <summary>
		/// Signs in through the platform stand-in's callback and selects the station, if one is given.
		/// </summary>
		public void SignIn(string stationId)
		{
			Servers.StartIcecast();
			m_signedIn = true;
			_ = Servers.PlatformUrl; // points Env.PlatformUrl, which GetAuthUrl reads, at the stand-in
			var request = (HttpWebRequest)WebRequest.Create(m_login.GetAuthUrl());
			request.AllowAutoRedirect = false;
			using (var response = request.GetResponse())
				File.WriteAllText(Path.Combine(m_folder, "lanberix-uri"), response.Headers[HttpResponseHeader.Location]);
			m_login.ReceiveStoredCallback();
			_Require(Until(() => Session.Stations != null && !Session.LoadingStations), "stations");
			if (stationId == null)
				return;
			_Load(Session.Stations.First(o => o.Id == stationId));
			m_eventStart = Session.Schedule.Events.FirstOrDefault(o => o.Id == "5002")?.Start ?? Clock.GetTime();
		}

		/// <summary>
		/// Moves the clock to minutes from the start of event 5002 (ours, 3 minutes after the
		/// platform stand-in started) and reloads the schedule there.
		/// </summary>
		public void At(double minutes)
		{
			Clock.Set(m_eventStart + Duration.FromMinutes(minutes));
			_Load(Session.GetSelectedStation());
		}

		public void Dispose()
		{
			var settings = Settings.GetSettings();
			settings.ConnectAutomatically = false;
			Settings.SetSettings(settings);
			Session.SignOut();
			Stream.Disconnect();
			Audio.SetInputDevices(null, null);
			if (m_signedIn)
				Until(() => Icecast() == null);
			Directory.Delete(m_folder, true);
		}

		private void _Load(StationApiDto station)
		{
			Session.SelectStation(station);
			_Require(Until(() => !Session.LoadingStation && Session.Schedule != null), "schedule");
		}

		private static void _Require(bool condition, string what)
		{
			if (!condition)
				throw new TimeoutException("No " + what + " from the platform stand-in.");
		}

		/// <summary>
		/// Polls every 20 ms until condition holds or ms pass; tells whether it held.
		/// </summary>
		public static bool Until(Func<bool> condition, int ms = 5000)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > ms)
					return false;
				Thread.Sleep(20);
			}
			return true;
		}


		/// <summary>
		/// A field of the source on icecast's /live mount, as status-json.xsl shows it; null without
		/// a source; "" for the source itself.
		/// </summary>
		public static string Icecast(string field = "")
		{
			using (var client = new WebClient())
			{
				var source = JsonObject.Parse(client.DownloadString("http://127.0.0.1:8000/status-json.xsl")).Object("icestats").Object("source");
				return source == null ? null : field == "" ? "" : source.GetUnescaped(field);
			}
		}

		/// <summary>
		/// Drops the source from the server's side, as a lost connection would.
		/// </summary>
		public static void KillIcecastSource()
		{
			using (var client = new WebClient())
			{
				client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("admin:torvevan-admin"));
				client.DownloadString("http://127.0.0.1:8000/admin/killsource?mount=/live");
			}
		}

		/// <summary>
		/// The stream service's mixer, whose output is what gets encoded and cast.
		/// </summary>
		public int Mixer => (int)typeof(SessionStreamService).GetField("m_mixerChannel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Stream);

		internal sealed class MovableClock : IClock
		{
			private long m_ticks = SystemClock.Instance.GetCurrentInstant().ToUnixTimeTicks();

			public Instant GetTime() => Instant.FromUnixTimeTicks(Interlocked.Read(ref m_ticks));

			public void Set(Instant time) => Interlocked.Exchange(ref m_ticks, time.ToUnixTimeTicks());
		}

		/// <summary>
		/// Sees a channel's samples after the program's DSPs (it runs last): the peak, and the largest
		/// difference within an interleaved pair (left and right on a stereo channel).
		/// </summary>
		internal sealed class Probe : BaseDSP
		{
			private volatile float m_peak;
			private volatile float m_pairDifference;

			public Probe(int channel)
				: base(channel, int.MinValue, IntPtr.Zero)
			{
			}

			public override unsafe void DSPCallback(int handle, int channel, IntPtr buffer, int length, IntPtr user)
			{
				var samples = (float*)buffer;
				for (var i = 0; i + 1 < length / 4; i += 2)
				{
					m_peak = Math.Max(m_peak, Math.Max(Math.Abs(samples[i]), Math.Abs(samples[i + 1])));
					m_pairDifference = Math.Max(m_pairDifference, Math.Abs(samples[i] - samples[i + 1]));
				}
			}

			/// <summary>
			/// Listens for ms and gives the peak and the largest pair difference heard.
			/// </summary>
			public (float peak, float pairDifference) Listen(int ms)
			{
				m_peak = m_pairDifference = 0;
				Thread.Sleep(ms);
				return (m_peak, m_pairDifference);
			}
		}
	}
}
