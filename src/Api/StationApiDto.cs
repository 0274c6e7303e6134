/*
 * Plain data shape for one station as returned by the station api, including its account and
 * transcoder.
 */
namespace LanbeRix.Api
{
    public class StationApiDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Logo_Url { get; set; }
        public StationAccountApiDto Account { get; set; }
        public StationTranscoderApiDto Transcoder { get; set; }
    }
}
