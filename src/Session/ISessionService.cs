/*
 * Session state contract covering the station list, the selected station and its schedule, and
 * loading flags. It also exposes the timing of the current or next event, stream details, the
 * account email and sign-out. Events signal state changes, station updates, schedule loads and
 * clearing of the station.
 */
using NodaTime;
using LanbeRix.Api;
using System;
using System.Collections.Generic;

namespace LanbeRix.Session
{
    public interface ISessionService
    {
        event EventHandler StateChanged;

        bool LoadingStations { get; }
        bool LoadingStation { get; }

        List<StationApiDto> Stations { get; }
        ScheduleApiDto Schedule { get; }

        event EventHandler StationCleared;

        StationApiDto GetSelectedStation();
        event EventHandler ScheduleLoaded;
        event EventHandler StationsUpdated;

        void SelectStation(StationApiDto station);
        void ClearStation();

        bool IsLiveAnytimeEnabled();

        /// <summary>
        /// Durations are nullable, absent when no event applies.
        /// </summary>
        Duration? GetTimeRemaining();
        Duration? GetTimeToCurrentOrNextEvent();

        StreamDetails GetStreamDetails();

        void SignOut();

        bool CanConnect(Duration time);
        string GetCurrentOrNextEventId();

        string GetEmail();
    }
}
