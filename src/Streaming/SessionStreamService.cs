/*
 * Broadcasts the mixed music and microphone audio as an MP3 stream to the session's stream server.
 * It also keeps the connection state, level meters and track title up to date. Periodic tasks
 * refresh the connection state every 5 s, try automatic connection and reconnection every 1 s, and
 * refresh the levels every 50 ms. The mixer's sources follow the input service's change events.
 * m_explicitlyDisconnected and m_disconnectedFromEventId decide whether the periodic tasks may
 * connect on their own.
 */
using System;
using System.Linq;
using NodaTime;
using PlayIt.Common;
using PlayIt.Extensions;
using PlayIt.Interfaces;
using LanbeRix.Session;
using ServiceStack;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Enc;
using Un4seen.Bass.AddOn.EncMp3;
using Un4seen.Bass.AddOn.Mix;

namespace LanbeRix.Streaming
{
	public class SessionStreamService : IStreamService
	{
		private readonly ISessionService m_sessionService;
		private readonly ITaskRunner m_taskRunner;
		private readonly IAudioInputService m_audioInputService;

		/// <summary>
		/// Guards only the check-and-set of m_connecting in Connect.
		/// </summary>
		private readonly object m_connectionStateLock = new object();
		/// <summary>
		/// Updated only by _RefreshStats, from whether the encoder is actively playing.
		/// </summary>
		private bool m_connected;
		private int m_castingEncodeChannel;
		private float[] m_overallLevels;
		private float m_micLevel;
		private readonly int m_mixerChannel;
		private readonly ISettingsService<ApplicationSettings> m_settingsService;
		private string m_disconnectedFromEventId;
		private string m_trackInformation;
		private bool m_connecting;
		private bool m_explicitlyDisconnected;

		public SessionStreamService(ISessionService sessionService, 
			ITaskRunner taskRunner, 
			ITimerFactory timerFactory, 
			IPeriodicTaskRunnerFactory periodicTaskRunnerFactory, 
			IAudioInputService audioInputService, 
			ISettingsService<ApplicationSettings> settingsService)
		{
			m_sessionService = sessionService;
			m_taskRunner = taskRunner;
			m_audioInputService = audioInputService;
			m_settingsService = settingsService;

			// Starts as disconnected, so _TryReconnect stays idle until a connection has
			// succeeded.
			m_explicitlyDisconnected = true;

			periodicTaskRunnerFactory.Create(5000, "RefreshStats")
				.Start(() => _RefreshStats(force: false));

			periodicTaskRunnerFactory.Create(1000, "ConnectAutomatically")
				.Start(() =>
				{
					_TryConnectAutomatically();
					_TryReconnect();
				});

			var timer = timerFactory.Create(50);
			timer.AddHandler(this, "RefreshLevels", (sender, args) => _RefreshLevels());
			timer.Start();

			// Stereo 44.1 kHz mixer; NONSTOP keeps it producing silence when no source has data,
			// so the encoder is never starved.
			m_mixerChannel = BassMix.BASS_Mixer_StreamCreate(44100, 2, BASSFlag.BASS_MIXER_NONSTOP);
			// Device 0 in BASS is the no-sound device, so the mixer runs without local playback
			// while the encoder reads it.
			Bass.BASS_ChannelSetDevice(m_mixerChannel, 0);
			Bass.BASS_ChannelPlay(m_mixerChannel, false);

			// Adds the inputs that already exist before subscribing, because no InputsChanged
			// event will come for them.
			_ApplyInputs();
			audioInputService.InputsChanging += (sender, args) => _RemoveInputs();
			audioInputService.InputsChanged += (sender, args) => _ApplyInputs();

			sessionService.StationCleared += (sender, args) => Disconnect();
		}
		
		public void Disconnect()
		{
			// Remembering the event makes _TryConnectAutomatically skip it, so a manual disconnect
			// is not undone a second later.
			m_disconnectedFromEventId = m_sessionService.GetCurrentOrNextEventId();

			BassEnc.BASS_Encode_Stop(m_castingEncodeChannel);
			m_castingEncodeChannel = 0;
			m_explicitlyDisconnected = true;
			m_connecting = false;

			_RefreshStats(force: true);
		}

		public void Connect()
		{
			lock (m_connectionStateLock)
			{
				if (m_connected)
				{
					return;
				}

				// A second caller arriving while a connect is in progress returns at once instead
				// of starting another encoder.
				if (m_connecting)
				{
					return;
				}

				m_connecting = true;
			}

			StateChanged.Fire();

			try
			{
				var streamDetails = m_sessionService.GetStreamDetails();

				if (streamDetails == null)
				{
					throw new InvalidOperationException(
						"There are no stream details. Is a station selected?");
				}

				// The option string asks for raw input at 44100 Hz with the bitrate from the
				// broadcast quality setting, and "-" for the output.
				var encoder = BassEnc_Mp3.BASS_Encode_MP3_Start(
					m_mixerChannel,
					$"-r -s 44100 -b {m_settingsService.GetSettings().GetBroadcastQuality()} -",
					BASSEncode.BASS_ENCODE_NOHEAD | BASSEncode.BASS_ENCODE_CAST_NOLIMIT,
					null,
					IntPtr.Zero);

				// The Icecast-style address is host:port; on failure the encoder is stopped and the
				// caller sees an exception.
				if (BassEnc.BASS_Encode_CastInit(encoder, $"{streamDetails.Hostname}:{streamDetails.Port}",
					streamDetails.Password, BassEnc.BASS_ENCODE_TYPE_MP3,
					"name", "url", "genre", null, null, m_settingsService.GetSettings().GetBroadcastQuality(), false))
				{
					// From here on, dropped connections are retried by _TryReconnect, and
					// auto-connect no longer skips the current event.
					m_explicitlyDisconnected = false;
					m_disconnectedFromEventId = null;
					m_castingEncodeChannel = encoder;
					// Sends the last known title again, because the new cast session starts
					// without one.
					SendTrackInformation(m_trackInformation);
				}
				else
				{
					BassEnc.BASS_Encode_Stop(encoder);
					m_castingEncodeChannel = 0;
					throw new InvalidOperationException("Failed to start.");
				}
			}
			finally
			{
				m_connecting = false;
				// Runs on success and on failure, so m_connected and StateChanged reflect the
				// outcome either way.
				_RefreshStats(force: true);
			}
		}

		public bool IsConnecting()
		{
			return m_connecting;
		}

		public event EventHandler StateChanged;

		public bool IsConnected()
		{
			return m_connected;
		}

		public float[] GetLevels()
		{
			return m_overallLevels ?? new float[2];
		}

		public float GetMicLevel()
		{
			return m_micLevel;
		}

		public bool GetMicLive()
		{
			return m_audioInputService.GetMicLive();
		}

		public void SetMicLive(bool micLive)
		{
			m_audioInputService.SetMicLive(
				micLive,
				m_settingsService.GetSettings().GetDuckingLevel() / 100f
			);
		}

		public bool GetConnectAutomatically()
		{
			return m_settingsService.GetSettings().ConnectAutomatically;
		}

		public void SetConnectAutomatically(bool value)
		{
			var settings = m_settingsService.GetSettings();
			settings.ConnectAutomatically = value;
			m_settingsService.SetSettings(settings);

			if (value)
			{
				m_taskRunner.Execute(_TryConnectAutomatically);
			}
		}

		public bool SendTrackInformation(string text)
		{
			// Keeps the title within the metadata length limit and stores it, so Connect can send
			// it again later.
			text = text.SafeSubstring(0, Env.MaxMetadataLength);

			m_trackInformation = text;
			// An empty title is sent as null. When not connected, m_castingEncodeChannel is 0 and
			// the BASS call returns false.
			return BassEnc.BASS_Encode_CastSetTitle(m_castingEncodeChannel, string.IsNullOrEmpty(text) ? null : text, null);
		}

		private void _RefreshStats(bool force)
		{
			var old = m_connected;
			var current = BassEnc.BASS_Encode_IsActive(m_castingEncodeChannel) == BASSActive.BASS_ACTIVE_PLAYING;

			// force makes StateChanged fire even when nothing changed, as Connect and Disconnect
			// need after changing other state.
			if (force || current != old)
			{
				m_connected = current;
				StateChanged.Fire();
			}
		}

		private void _RefreshLevels()
		{
			var music = m_audioInputService.GetMusicLevels();

			if (m_audioInputService.GetMicLive())
			{
				// Scales the meter the same way the audio is ducked. For example, DuckingLevel 30
				// gives 0.3, so a music level of 0.8 shows as 0.24; a null setting leaves it at 1.
				var duckMultiplier = m_settingsService.GetSettings().DuckingLevel / 100f ?? 1;
				music = (music.left * duckMultiplier, music.right * duckMultiplier);
			}

			_UpdateLevels(ref m_overallLevels, music, m_audioInputService.GetMicrophoneLevels(m_audioInputService.GetMicLive()));
			// Reads the mic level with true so the mic meter moves even while the mic is not on
			// air.
			_UpdateLevel(ref m_micLevel, m_audioInputService.GetMicrophoneLevels(true).left);
		}

		private void _UpdateLevels(ref float[] levels, (float left, float right) musicLevels, (float left, float right) micLevels)
		{
			// Each side shows the louder of music and mic. A new array is built each time rather
			// than changing the old one.
			levels = new[]
			{
				Math.Max(musicLevels.left, micLevels.left),
				Math.Max(musicLevels.right, micLevels.right),
			};
		}

		private static void _UpdateLevel(ref float level, float theLevel)
		{
			level = theLevel;
		}

		private void _TryConnectAutomatically()
		{
			if (!GetConnectAutomatically())
			{
				return;
			}

			// Auto-connect stays off until the current or next event differs from the one that was
			// disconnected.
			if (m_disconnectedFromEventId == m_sessionService.GetCurrentOrNextEventId())
			{
				return;
			}

			_MaybeConnectToCurrentOrNextEvent();
		}

		private void _TryReconnect()
		{
			// Reconnection applies only after a successful Connect that has not since been ended
			// by Disconnect.
			if (m_explicitlyDisconnected)
			{
				return;
			}

			_MaybeConnectToCurrentOrNextEvent();
		}

		private void _MaybeConnectToCurrentOrNextEvent()
		{
			var duration = m_sessionService.GetTimeToCurrentOrNextEvent();
			if (duration != null)
			{
				// CanConnect is given the time until the current or next event and decides whether
				// the window has opened.
				if (m_sessionService.CanConnect(duration.Value) && !m_connected)
				{
					try
					{
						Connect();
					}
					catch (Exception)
					{
						// Do nothing.
					}
				}
			}
			else
			{
				// With no current or next event there is nothing to reconnect to, so the retries
				// stop until the next manual or automatic connect.
				m_explicitlyDisconnected = true;
			}
		}

		private void _RemoveInputs()
		{
			// Called from InputsChanging, while the old output channels still exist; a missing
			// input gives channel 0.
			BassMix.BASS_Mixer_ChannelRemove(m_audioInputService.GetMusicOutputChannel());
			BassMix.BASS_Mixer_ChannelRemove(m_audioInputService.GetMicrophoneOutputChannel());
		}

		private void _ApplyInputs()
		{
			BassMix.BASS_Mixer_StreamAddChannel(m_mixerChannel, m_audioInputService.GetMusicOutputChannel(), BASSFlag.BASS_MIXER_DOWNMIX);
			// The microphone source is also added with the mono flag, matching the left-to-both
			// copy its DSP applies.
			BassMix.BASS_Mixer_StreamAddChannel(m_mixerChannel, m_audioInputService.GetMicrophoneOutputChannel(), BASSFlag.BASS_MIXER_DOWNMIX | BASSFlag.BASS_SAMPLE_MONO);
		}
	}
}
