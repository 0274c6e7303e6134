/*
 * Drives the live-broadcast screen by exposing bindable properties and child control models, and
 * by wiring their events to the session and stream services. When the session's ScheduleLoaded
 * event fires, the station's icon and name are filled in. A timer handler and the stream's
 * StateChanged event both call _UpdateUI, which rebuilds the countdown, status, connect button and
 * track-information controls from the services' current state. User actions call into the services
 * and ask for confirmation first whenever they would drop an active connection. The only state
 * kept here is the last send time, which sets how long the send button reads "Sent".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NodaTime;
using PlayIt.Changeable;
using PlayIt.Common;
using PlayIt.Common.UI.Models;
using PlayIt.Extensions;
using PlayIt.Interfaces;
using PlayIt.Mobile;
using LanbeRix.CustomControls;
using LanbeRix.Session;
using LanbeRix.Streaming;
using PlayIt.Drawing;
using ServiceStack;
using IClock = PlayIt.Interfaces.IClock;

namespace LanbeRix.Screens
{
	public class BroadcastLiveScreenModel : ScreenModel
	{
		public ChangeableProperty<Image> StationIcon { get; } = new ChangeableProperty<Image>();
		public ChangeableProperty<string> StationName { get; } = new ChangeableProperty<string>();
		public ChangeableProperty<bool> ReturnToStationsVisible { get; } = new ChangeableProperty<bool>();
		public ChangeableProperty<string> BroadcastingStatusText { get; } = new ChangeableProperty<string>();
		public ChangeableProperty<Color> BroadcastingStatusColor { get; } = new ChangeableProperty<Color>();
		public ChangeableProperty<string> TimeRemainingLabelText { get; } = new ChangeableProperty<string>();
		public ChangeableProperty<bool> TimeRemainingVisible { get; } = new ChangeableProperty<bool>(true);
		public ChangeableProperty<string> TimeRemainingText { get; } = new ChangeableProperty<string>();
		public ChangeableProperty<bool> MenuDropdownShown { get; } = new ChangeableProperty<bool>();

		/// <summary>
		/// Raised with a newly built settings model each time Settings is picked from the menu.
		/// </summary>
		public event ModelEventHandler<SettingsFormModel> ShouldShowSettingsForm;

		private readonly ISessionService m_sessionService;
		private readonly IStreamService m_streamService;
		private readonly IAudioInputService m_audioInputService;
		private readonly IClock m_clock;

		public BroadcastLiveScreenModel(ISessionService sessionService,
			ITimerFactory timerFactory, 
			IStreamService streamService, 
			ITaskRunner taskRunner,
			IAudioInputService audioInputService,
			ISettingsService<ApplicationSettings> settingsService,
			IClock clock,
			ITrackInformationFromFileProvider trackInformationFromFileProvider,
			ICanShowMessage canShowMessage)
		{
			m_sessionService = sessionService;
			m_streamService = streamService;
			m_audioInputService = audioInputService;
			m_clock = clock;
			m_trackInformationFromFileProvider = trackInformationFromFileProvider;
			m_canShowMessage = canShowMessage;

			// Any exception while fetching or decoding the logo falls back to the default icon
			// instead of leaving the handler.
			m_sessionService.ScheduleLoaded += (sender, args) =>
			{
				var station = m_sessionService.GetSelectedStation();

				try
				{
					StationIcon.Value = DrawingHelpers.CreateCircledImageFromBytes(station.Logo_Url.GetBytesFromUrl());
				}
				catch (Exception)
				{
					StationIcon.Value = DrawingHelpers.CreateDefaultStationIcon();
				}

				StationName.Value = _MaybeShortenName(station.Name);
				// The link is shown when the environment requires choosing a station, or when
				// there is more than one station to choose from.
				ReturnToStationsVisible.Value = Env.RequireStationSelection || m_sessionService.Stations.Count > 1;

				_UpdateUI();
			};

			MicLive = new MicLiveControlModel(streamService.GetMicLevel);
			// The switch's new state goes to the stream, and _UpdateUI writes the stream's value
			// back into the switch, so the two stay in step.
			MicLive.MicLive.On.Changed += (sender, args) => { streamService.SetMicLive(args.NewValue); };

			ConnectButton = new FancyButtonModel();
			// Disconnect runs inline, while Connect goes through the task runner.
			ConnectButton.Click += (sender, args) =>
			{
				if (streamService.IsConnected())
				{
					streamService.Disconnect();
				}
				else
				{
					taskRunner.Execute(streamService.Connect);
				}
			};

			ConnectAutomatically = new FancyRadioButtonModel();
			ConnectAutomatically.Checked.Value = streamService.GetConnectAutomatically();
			ConnectAutomatically.Checked.Changed += (sender, args) => { streamService.SetConnectAutomatically(args.NewValue); };
			Levels = new LevelsControlModel(streamService.GetLevels);

			MenuDropdown = new MenuDropdownModel();
			MenuDropdown.ItemClicked += (sender, args) =>
			{
				// These labels must match the item strings in MenuDropdownModel exactly; any other
				// value is ignored.
				switch (args.Value)
				{
					case "Settings":
					{
						var settings = new SettingsFormModel(audioInputService, settingsService, streamService);
						ShouldShowSettingsForm.Fire(this, settings.Args());

						break;
					}
					case "Sign Out":
					{
						if (m_streamService.IsConnected())
						{
							var result = m_canShowMessage.ShowMessage(new ShowMessageEventArgs(
								ShowMessageEventArgs.MessageType.Warning,
								"Signing out will disconnect your current broadcast. Are you sure?",
								"Yes",
								"No"));

							// Any result other than the exact string "Yes" cancels the sign-out.
							if (result != "Yes")
							{
								return;
							}
						}

						m_sessionService.SignOut();
						break;
					}
				}
			};

			TrackInformation = new TextBoxModel();
			TrackInformation.Text.Changed += (sender, args) =>
			{
				// Resetting the stamp to the earliest instant makes the elapsed time far exceed
				// two seconds, so editing the text takes the button out of its "Sent" state at
				// once.
				m_lastSentTrackInformationTime = Instant.MinValue;
				_UpdateTrackInformationState();
			};

			TrackInformation.KeyPress += (sender, args) =>
			{
				// Enter arrives as a carriage return, so pressing it sends the text just as
				// clicking Send does.
				if (args.KeyChar == '\r')
				{
					_SendTrackInformation();
				}
			};

			SendTrackInformationButton = new FancyButtonModel();
			SendTrackInformationButton.DisabledCursor = Cursors.Default;
			SendTrackInformationButton.ButtonElement.Text.Value = "Send";
			SendTrackInformationButton.ButtonElement.FontSize.Value = 10;

			SendTrackInformationButton.Click += (sender, args) => { _SendTrackInformation(); };

			// _UpdateUI is polled from this timer as well as on stream state changes, because the
			// countdown and the two-second "Sent" window change with time alone.
			var uiUpdateTimer = timerFactory.Create(500);

			uiUpdateTimer.AddHandler(this, "BroadcastLiveScreen", (sender, args) =>
			{
				_UpdateUI();
			});

			uiUpdateTimer.Start();

			streamService.StateChanged += (sender, args) => { _UpdateUI(); };
		}

		public MicLiveControlModel MicLive { get; }
		public FancyButtonModel ConnectButton { get; }

		public FancyRadioButtonModel ConnectAutomatically { get; }

		public LevelsControlModel Levels { get; }

		public MenuDropdownModel MenuDropdown { get; }

		public FancyButtonModel SendTrackInformationButton { get; }
		public TextBoxModel TrackInformation { get; }
		/// <summary>
		/// Time of the last send, compared with the clock to keep the send button showing "Sent"
		/// for two seconds.
		/// </summary>
		private Instant m_lastSentTrackInformationTime;
		private readonly ITrackInformationFromFileProvider m_trackInformationFromFileProvider;
		private readonly ICanShowMessage m_canShowMessage;

		public override bool ShouldShow()
		{
			return m_sessionService.Schedule != null;
		}

		public void ClickReturnToStations()
		{
			// While connected, the station is cleared only after a "Yes" answer; any other answer
			// leaves everything as it is.
			if (m_streamService.IsConnected())
			{
				var result = m_canShowMessage.ShowMessage(new ShowMessageEventArgs(
					ShowMessageEventArgs.MessageType.Warning,
					"Returning to the stations list will disconnect your current broadcast. Are you sure?",
					"Yes",
					"No"));

				if (result != "Yes")
				{
					return;
				}
			}

			m_sessionService.ClearStation();
		}

		public void ClickMenuButton()
		{
			MenuDropdownShown.Value = !MenuDropdownShown.Value;
		}

		/// <summary>
		/// Recomputes every bound value from the services, so calling it repeatedly is harmless;
		/// the branches below choose the countdown text and whether the connect button is usable.
		/// </summary>
		private void _UpdateUI()
		{
			MicLive.MicLive.Visible.Value = m_audioInputService.GetMicrophoneIsSet();
			MicLive.MicLive.On.Value = m_streamService.GetMicLive();

			var canConnect = true;
			var isWaiting = false;

			if (m_sessionService.IsLiveAnytimeEnabled())
			{
				TimeRemainingLabelText.Value = "Live Anytime Enabled";
				TimeRemainingText.Value = "";
				TimeRemainingVisible.Value = false;
			}
			else
			{
				Duration? duration;

				// An event is in progress: show the time left, e.g. 1 h 2 min 3 s renders as
				// "01:02:03", and connecting stays allowed.
				if ((duration = m_sessionService.GetTimeRemaining()) != null)
				{
					TimeRemainingLabelText.Value = "Time Remaining";
					TimeRemainingText.Value = duration.Value.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
					TimeRemainingVisible.Value = true;
				}
				else if ((duration = m_sessionService.GetTimeToCurrentOrNextEvent()) != null)
				{
					TimeRemainingLabelText.Value = "Your Next Live Event Starts In";
					TimeRemainingText.Value = duration.Value.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
					TimeRemainingVisible.Value = true;
					canConnect = m_sessionService.CanConnect(duration.Value);
					isWaiting = true;
				}
				else
				{
					TimeRemainingLabelText.Value = "No upcoming live event";
					TimeRemainingText.Value = "";
					TimeRemainingVisible.Value = false;
					// With no event, the button is enabled only while connected, so it can still
					// disconnect but cannot start a connection.
					canConnect = m_streamService.IsConnected();
				}
			}

			var connected = m_streamService.IsConnected();

			var description = _DescribeConnection(connected, isWaiting, out var color);

			BroadcastingStatusText.Value = description;
			BroadcastingStatusColor.Value = color;

			ConnectButton.Enabled.Value = canConnect;

			if (m_streamService.IsConnected())
			{
				ConnectButton.ButtonElement.FillColor.Value = Color.White;
				ConnectButton.ButtonElement.HoverFillColor.Value = Color.White;
				ConnectButton.ButtonElement.BorderColor.Value = BrandColors.Green;
				ConnectButton.ButtonElement.TextColor.Value = BrandColors.Green;
				ConnectButton.ButtonElement.Text.Value = "Disconnect";
			}
			else
			{
				ConnectButton.ButtonElement.FillColor.Value = Color.White;
				ConnectButton.ButtonElement.HoverFillColor.Value = Color.White;
				ConnectButton.ButtonElement.BorderColor.Value = BrandColors.LightGrey;
				ConnectButton.ButtonElement.TextColor.Value = BrandColors.LightGrey;
				ConnectButton.ButtonElement.Text.Value = m_streamService.IsConnecting() ? "Connecting..." : "Connect";
			}

			_UpdateTrackInformationState();
		}

		/// <summary>
		/// When the file provider is active, its content replaces the text, the box becomes
		/// read-only and Send is hidden; otherwise the button follows the connection and the time
		/// since the last send.
		/// </summary>
		private void _UpdateTrackInformationState()
		{
			var trackInformationFromFile = m_trackInformationFromFileProvider.Get();

			if (trackInformationFromFile.Active)
			{
				SendTrackInformationButton.Visible.Value = false;
				TrackInformation.ReadOnly.Value = true;
				TrackInformation.Text.Value = trackInformationFromFile.Content;
				SendTrackInformationButton.Redraw();
				return;
			}

			SendTrackInformationButton.Visible.Value = true;
			TrackInformation.ReadOnly.Value = false;

			if (m_streamService.IsConnected())
			{
				var elapsed = m_clock.GetTime() - m_lastSentTrackInformationTime;

				// Example: a send at 10.0 s and a refresh at 11.5 s give 1.5 s, so the button
				// shows "Sent" and is disabled; the first refresh after 12.0 s brings back "Send".
				if (elapsed < 2.Seconds())
				{
					SendTrackInformationButton.ButtonElement.FillColor.Value = BrandColors.Green;
					SendTrackInformationButton.ButtonElement.HoverFillColor.Value = BrandColors.Green;
					SendTrackInformationButton.ButtonElement.BorderColor.Value = BrandColors.Green;
					SendTrackInformationButton.ButtonElement.Text.Value = "Sent";
					SendTrackInformationButton.Enabled.Value = false;
				}
				else
				{
					SendTrackInformationButton.ButtonElement.FillColor.Value = BrandColors.TorveVanRed;
					SendTrackInformationButton.ButtonElement.HoverFillColor.Value = BrandColors.TorveVanRedHover;
					SendTrackInformationButton.ButtonElement.BorderColor.Value = BrandColors.TorveVanRed;
					SendTrackInformationButton.ButtonElement.Text.Value = "Send";
					SendTrackInformationButton.Enabled.Value = true;
				}
			}
			else
			{
				SendTrackInformationButton.ButtonElement.FillColor.Value = BrandColors.LightGrey;
				SendTrackInformationButton.ButtonElement.HoverFillColor.Value = BrandColors.LightGrey;
				SendTrackInformationButton.ButtonElement.BorderColor.Value = BrandColors.LightGrey;
				SendTrackInformationButton.ButtonElement.Text.Value = "Send";
				SendTrackInformationButton.Enabled.Value = false;
			}

			SendTrackInformationButton.Redraw();
		}

		/// <summary>
		/// Disconnected takes precedence over waiting; connected during the pre-event wait is
		/// yellow, and any other connected case reads as live.
		/// </summary>
		private string _DescribeConnection(bool connected, bool isWaiting, out Color color)
		{
			if (!connected)
			{
				color = BrandColors.LightGrey;
				return "Disconnected";
			}

			if (isWaiting)
			{
				color = BrandColors.Yellow;
				return "Connected, Waiting for Event";
			}

			color = BrandColors.TorveVanRed;
			return "Broadcasting Live";
		}

		private string _MaybeShortenName(string stationName)
		{
			// Null becomes empty. An ellipsis is added only if SafeSubstring(0, 23) changed the
			// name; e.g. a 30-character name keeps its first 23 characters plus "…".
			stationName = stationName ?? string.Empty;

			var shortened = stationName.SafeSubstring(0, 23);

			if (shortened == stationName)
			{
				return stationName;
			}

			return shortened + "…";
		}

		private void _SendTrackInformation()
		{
			// The stamp and the immediate refresh switch the button to "Sent" without waiting for
			// the timer.
			m_streamService.SendTrackInformation(TrackInformation.Text.Value);

			m_lastSentTrackInformationTime = m_clock.GetTime();

			_UpdateUI();
		}
	}
}
