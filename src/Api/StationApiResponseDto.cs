/*
 * Wrapper that holds the station list carried by a station api response.
 */
using System.Collections.Generic;

namespace LanbeRix.Api
{
    public class StationApiResponseDto
    {
        public List<StationApiDto> Stations { get; set; }
    }
}
