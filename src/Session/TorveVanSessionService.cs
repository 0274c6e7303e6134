/*
 * Tracks the signed-in user's stations, the chosen station and its schedule, all fetched through
 * the API service, and raises events as they change. A login queues _LoadStations on the task
 * runner, and SelectStation stores the station id and queues _LoadSchedule. A periodic task made
 * in the constructor fetches both stations and schedule again. The selected station, the current
 * event and the stream details are read from Stations, Schedule and m_selectedStationId, and each
 * comes back null when what it needs is missing. StateChanged and StationCleared are queued on the
 * task runner rather than raised inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using PlayIt.Common;
using PlayIt.Extensions;
using PlayIt.Interfaces;
using LanbeRix.Api;
using LanbeRix.Auth;
using IClock = PlayIt.Interfaces.IClock;

namespace LanbeRix.Session
{
	public class TorveVanSessionService : ISessionService
	{
		public event EventHandler StateChanged;
		public event EventHandler StationsUpdated;

		public bool LoadingStation { get; private set; }
		public List<StationApiDto> Stations { get; private set; }

		private readonly ILoginHandler m_loginHandler;
		private readonly ITorveVanApiService m_apiService;
		private readonly ITaskRunner m_taskRunner;
		private readonly IClock m_clock;

		private string m_selectedStationId;

		public TorveVanSessionService(ILoginHandler loginHandler,
				                     ITorveVanApiService apiService,
				                     ITaskRunner taskRunner,
				                     IPeriodicTaskRunnerFactory periodicTaskRunnerFactory,
				                     IClock clock)
		{
			m_loginHandler = loginHandler;
			m_apiService = apiService;
			m_taskRunner = taskRunner;
			m_clock = clock;

			// The periodic refresh replaces Stations and Schedule in place without raising any
			// event, and a failed fetch leaves them null.
			periodicTaskRunnerFactory.Create(15000, "RefreshSchedule").Start(() => {
				_RefreshStations();
				_RefreshSchedule();
			});

			m_loginHandler.LoginReceived += (sender, args) => {
				m_taskRunner.Execute(_LoadStations);
			};
		}

		public event EventHandler StationCleared;

		public event EventHandler ScheduleLoaded;

		public void SelectStation(StationApiDto station)
		{
			// Only the id is kept, and the station is looked up in Stations on every read, so a
			// refresh that drops it makes GetSelectedStation return null.
			m_selectedStationId = station.Id;

			// LoadingStation stays true until the queued _LoadSchedule finishes.
			LoadingStation = true;
			m_taskRunner.Execute(_LoadSchedule);
			_FireStateChanged();
		}

		public void ClearStation()
		{
			_ClearStation();
			m_taskRunner.Execute(_LoadStations);
		}

		public bool IsLiveAnytimeEnabled()
		{
			StationApiDto selectedStation = GetSelectedStation();

			if (selectedStation == null)
			{
				return false;
			}

			// The account's live-anytime setting and the "schedule.stream" permission must both be
			// present.
			return selectedStation.Account.Settings.Live_Anytime && selectedStation.Account.Role.Permissions.Contains("schedule.stream");
		}

		public Duration? GetTimeRemaining()
		{
			ScheduleEventApiDto scheduleEvent = _GetCurrentOrNextEvent();

			if (scheduleEvent == null)
			{
				return null;
			}

			// Return null if the event is in the future (not current).
			if (scheduleEvent.Start > m_clock.GetTime())
			{
				return null;
			}

			return scheduleEvent.End - m_clock.GetTime();
		}

		public Duration? GetTimeToCurrentOrNextEvent()
		{
			ScheduleEventApiDto scheduleEvent = _GetCurrentOrNextEvent();

			if (scheduleEvent == null)
			{
				return null;
			}

			// This is negative once the event has started: an event that started at 10:00, read at
			// 10:05, gives minus five minutes.
			return scheduleEvent.Start - m_clock.GetTime();
		}

		public StreamDetails GetStreamDetails()
		{
			StationApiDto selectedStation = GetSelectedStation();

			if (selectedStation == null)
			{
				return null;
			}
			
			return new StreamDetails {
				Hostname = selectedStation.Transcoder.Hostname,
				Password = selectedStation.Account.Password,
				Port = selectedStation.Transcoder.Port
			};
		}

		public void SignOut()
		{
			m_loginHandler.SignOut();

			_ClearStation();
			Stations = null;
			LoadingStations = false;
			_FireStateChanged();
		}

		public bool CanConnect(Duration time)
		{
			// The check is strict, so exactly five minutes gives false, and a negative time (an
			// event already running) gives true.
			return time < NodaTimeExtensions.Minutes(5);
		}

		public string GetCurrentOrNextEventId()
		{
			return _GetCurrentOrNextEvent()?.Id;
		}

		public string GetEmail()
		{
			List<StationApiDto> stations = Stations;

			if (stations == null)
			{
				return null;
			}

			return stations.FirstOrDefault()?.Account.User.Email;
		}

		public bool LoadingStations { get; private set; }

		public StationApiDto GetSelectedStation()
		{
			// Returns null when Stations is null, when no station is selected, or when the
			// selected id is not in the current list.
			return Stations?.FirstOrDefault(o => o.Id == m_selectedStationId);
		}

		public ScheduleApiDto Schedule { get; private set; }

		private ScheduleEventApiDto _GetCurrentOrNextEvent()
		{
			StationApiDto selectedStation = GetSelectedStation();

			if (selectedStation == null)
			{
				return null;
			}

			ScheduleApiDto schedule = Schedule;

			if (schedule == null)
			{
				return null;
			}

			// Takes the first event, in the schedule's own order, that belongs to the selected
			// account and has not yet ended, so it is either the running event or the next one.
			return schedule.Events.FirstOrDefault(e => e.Collaborator_Id == selectedStation.Account.Id &&
			                                           e.End >= m_clock.GetTime());
		}

		private void _LoadStations()
		{
			// Stations is cleared and StateChanged is raised before the fetch, so listeners see an
			// empty list while it loads.
			LoadingStations = true;
			Stations = null;
			_FireStateChanged();

			_RefreshStations();

			LoadingStations = false;
			EventHandlerExtensions.Fire(StationsUpdated);

			if (!Env.RequireStationSelection)
			{
				// If there are no stations then sign out, otherwise if there is just one
				// station then log into that
				if (Stations == null || Stations.Count == 0)
				{
					// SignOut clears the selection and resets LoadingStations, and the return
					// skips the final StateChanged below.
					SignOut();
					return;
				}

				if (Stations.Count == 1)
				{
					// SelectStation queues _LoadSchedule, so the schedule arrives after this
					// method returns.
					SelectStation(Stations[0]);
				}
			}

			_FireStateChanged();
		}

		private void _LoadSchedule()
		{
			// The schedule is cleared first, so a previous station's events are not read during
			// the fetch.
			Schedule = null;
			_RefreshSchedule();
			LoadingStation = false;
			EventHandlerExtensions.Fire(ScheduleLoaded);
			_FireStateChanged();
		}

		private void _RefreshStations()
		{
			// Any exception leaves Stations null, which readers treat as no stations.
			try { Stations = m_apiService.GetStations(); }
			catch { Stations = null; }
		}

		private void _RefreshSchedule()
		{
			string stationId = m_selectedStationId;
			if (stationId != null)
			{
				try
				{
					// Asks for a one-hour window that starts at the current clock time.
					Schedule = m_apiService.GetSchedule(stationId, m_clock.GetTime(), m_clock.GetTime().Plus(NodaTimeExtensions.Hours(1)));
				}
				catch
				{
					Schedule = null;
				}
			}
			else
			{
				Schedule = null;
			}
		}

		private void _FireStateChanged()
		{
			m_taskRunner.Execute(() => { EventHandlerExtensions.Fire(StateChanged); });
		}

		private void _ClearStation()
		{
			m_selectedStationId = null;
			Schedule = null;
			m_taskRunner.Execute(() => { EventHandlerExtensions.Fire(StationCleared); });
		}
	}
}
