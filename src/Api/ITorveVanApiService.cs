using NodaTime;
using System.Collections.Generic;

namespace LanbeRix.Api
{
    /// <summary>
    /// Encapsulates calls to the station api
    /// </summary>
    public interface ITorveVanApiService
    {
        /// <summary>
        /// Gets all stations for the current account.
        /// </summary>
        List<StationApiDto> GetStations();

        /// <summary>
        /// Get the schedule for the given station between the specified dates
        /// </summary>
        ScheduleApiDto GetSchedule(string stationId, Instant startTime, Instant endTime);
    }
}
